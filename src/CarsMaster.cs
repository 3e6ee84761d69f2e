/*
 * Static gateway to the CarsController on the object named Game. init must run first; otherwise
 * getCurrentAuto dereferences a null ccon.
 */
using GameTypes;
using UnityEngine;
using IRFTypes;

public class CarsMaster
{
	public static CarsController ccon;

	public static AutoController getCurrentAuto()
	{
		return ccon.selected.auto.ac;
	}

	public static void init()
	{
		GameObject game = GameObject.Find("Game");
		ccon = game != null ? game.GetComponent<CarsController>() : null;
		if (ccon == null) {
			Debug.LogError("CarsMaster.init() CarsController not found");
		}
	}



}// end class CarsMaster
