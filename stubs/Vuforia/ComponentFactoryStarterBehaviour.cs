// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
using UnityEngine;

namespace Vuforia
{
	public class ComponentFactoryStarterBehaviour : MonoBehaviour
	{
	}
}
