using UnityEngine;
using System.Collections;

/// <summary>
/// The level selected for a home property (0 to 3), before it is accepted.
/// </summary>
[System.Serializable]
public class HomeSelect
{
	public int level;
	public HomeProperty hp;

	public HomeSelect(HomeProperty hp)
	{
		this.hp = hp;
	}
}
