/*
 * Static bit masks over named Unity layers. initialize must run before any mask is read, because
 * an unset mask is 0 and matches no layer. iStructureNotCar is iStructureAny without Car, and
 * iStructureTrigger is iStructureAny plus Trigger.
 */
using UnityEngine;

public static class LayerMasks
{
	public static int iGroundOnly;
	public static int iStructureAny;
	public static int iStructureNotCar;
	public static int iStructureTrigger;

	static public void initialize()
	{
		iGroundOnly = LayerMask.GetMask(new string[]{"Ground"} );
		iStructureAny = LayerMask.GetMask(new string[]{"Structure", "Ground", "Street", "Car", "Woods", "Building", "Toy"} );
		iStructureNotCar = LayerMask.GetMask(new string[]{"Structure", "Ground", "Street", "Woods", "Building", "Toy"} );
		iStructureTrigger = LayerMask.GetMask(new string[]{"Trigger", "Structure", "Ground", "Street", "Car", "Woods", "Building", "Toy"} );
	}


}// end class
