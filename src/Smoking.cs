using UnityEngine;
using System.Collections;

/// <summary>
/// Called once a frame by GameController. The vans' exhausts smoke through AutoExhaust; nothing in
/// src names any other smoke, so there is nothing for it to do.
/// </summary>
public class Smoking
{
	public static void updateFrame()
	{
	}
}
