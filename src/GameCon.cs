using UnityEngine;
using System.Collections;

/// <summary>
/// Starts the city part's subsystems for GameController: one failing start is logged by its name
/// and does not keep the others from starting.
/// </summary>
public class GameCon
{
	public delegate void SubsystemStart();

	/// <summary>
	/// Runs start; an exception is logged as an error naming the subsystem. The last argument is
	/// always 0 at the callers and nothing says what it means, so it is not used.
	/// </summary>
	public static void Start(SubsystemStart start, string name, int unused)
	{
		try {
			start();
		}
		catch (System.Exception e) {
			Debug.LogError("GameCon.Start " + name + " failed: " + e.GetType().Name + " " + e.Message);
		}
	}
}
