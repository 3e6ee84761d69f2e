using UnityEngine;
using System.Collections;

/// <summary>
/// Started by GameController; nothing in src says what it starts, so start does nothing.
/// </summary>
public class SmokingController : MonoBehaviour
{
	public void start()
	{
	}
}
