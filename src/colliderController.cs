using UnityEngine;
using System.Collections;

// On a car's collider (tag PlayCol or OppCol): the car it belongs to and its race statistics.
public class colliderController : MonoBehaviour {
	public Car_Controller CC;
	public Statistics S;

	void Awake () {
		if (!CC)
			CC = GetComponentInParent<Car_Controller> ();
		if (!S)
			S = GetComponentInParent<Statistics> ();
	}
}
