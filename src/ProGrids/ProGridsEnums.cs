/*
 * Snap distance units and axes for grid snapping; the Axis values X, Y, Z and NegX each use a
 * distinct single bit.
 */
using UnityEngine;
namespace ProGrids
{
	public enum SnapUnit
	{
		Meter							= 0,
		Centimeter 						= 1,
		Millimeter 						= 2,
		Inch							= 3,
		Foot							= 4,
		Yard							= 5,
		Parsec							= 6,
	}


	public enum Axis
	{
		None							= 0,
		X							 	= 1,
		Y							 	= 2,
		Z							 	= 4,
		NegX							= 8,
		NegY							= 22,
		NegZ							= 50
	}
}
