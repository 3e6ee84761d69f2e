/*
 * Concrete video background component; RequireComponent makes Unity add a Camera wherever it is
 * attached.
 */
using UnityEngine;


namespace Vuforia
{
    [RequireComponent(typeof(Camera))]
	public class VideoBackgroundBehaviour : VideoBackgroundAbstractBehaviour
	{
	}
}
