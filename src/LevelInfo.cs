using UnityEngine;
using System.Collections;

/// <summary>
/// One level of a home property, read by HomeProperty.copyCosts from "price,percent,pscale".
/// </summary>
[System.Serializable]
public class LevelInfo
{
	public float price;
	public float percent;
	public float pscale;
}
