/*
 * Serializable list of transforms; setSelectedCar keeps one per upgrade index.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjClear
{
		public List<Transform> obj = new List<Transform> ();
}
