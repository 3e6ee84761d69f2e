using UnityEngine;
using System.Collections;

/// <summary>
/// The maintenance of a home: Maintenances, Poor to Top, one LevelInfo each; its levels are
/// reached by their percent.
/// </summary>
[System.Serializable]
public class HomeMaintenance : HomeProperty
{
	public HomeMaintenance(HomeController hc)
	{
		this.hc = hc;
	}

	/// <summary>
	/// Selects and accepts the highest level whose percent the given one reaches (else level 0);
	/// the accepted level's percent is written back.
	/// </summary>
	public void setPercent(ref int pct)
	{
		select.level = 0;
		for (int vi = 1; vi < 4; vi++) {
			if (pct >= levelInfo[vi].percent) {
				select.level = vi;
			}
		}
		acceptLevel();
		pct = percent;
	}
}
