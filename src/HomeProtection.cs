using UnityEngine;
using System.Collections;

/// <summary>
/// The protection level of a home: Protections, Free to Full, one LevelInfo each.
/// </summary>
[System.Serializable]
public class HomeProtection : HomeProperty
{
	public HomeProtection(HomeController hc)
	{
		this.hc = hc;
	}

	/// <summary>
	/// Selects and accepts the level, kept to 0..3; the accepted level is written back.
	/// </summary>
	public void setLevel(ref int lvl)
	{
		select.level = Mathf.Clamp(lvl, 0, 3);
		acceptLevel();
		lvl = level;
	}
}
