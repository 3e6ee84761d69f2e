using UnityEngine;
using System.Collections;

/// <summary>
/// A vehicle of the city part, numbered by CarsController; its engine registers here so the
/// exhaust can follow it.
/// </summary>
public class AutoController : MonoBehaviour
{
	public int id;
	[HideInInspector]
	public AutoEngine engine;
}
