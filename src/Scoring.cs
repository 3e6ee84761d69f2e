using UnityEngine;
using System.Collections;

/// <summary>
/// Called once a frame by GameController. Nothing in src scores anything in the city part, so
/// there is nothing for it to do.
/// </summary>
public class Scoring
{
	public static void updateFrame()
	{
	}
}
