using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarAI : MonoBehaviour {
	public bool canmove;
	public Transform pathGroup;
	public CarAIController CI;
	public float topSpeed;
	public float speedB;
	public Animator Driver;

	Car_Controller car;
	Transform[] points = new Transform[0];
	int next;
	const float reach = 5;	// how near a point of pathGroup counts as reached

	void Start () {
		car = GetComponent<Car_Controller> ();
		// topSpeed and speedB (set by RandomCharacterSelect) are the car's top speed and the one it keeps in cache.
		car.topSpeed = topSpeed;
		car.topspeedCache = speedB;
		car.RecalculateGearRatio ();
		if (pathGroup) {
			List<Transform> list = new List<Transform> ();
			foreach (Transform t in pathGroup.GetComponentsInChildren<Transform> ())
				if (t != pathGroup)
					list.Add (t);
			points = list.ToArray ();
		}
	}

	void Update () {
		// The driver shown may have been swapped by CarAIController (DriverA).
		if (CI)
			Driver = CI.Driver;
		if (!canmove || points.Length == 0) {
			car.motorInput = 0;
			car.steerInput = 0;
			return;
		}
		if (Vector3.Distance (transform.position, points [next].position) < reach)
			next = (next + 1) % points.Length;
		// Full lock when the next point is 30 degrees or more to one side.
		Vector3 local = transform.InverseTransformPoint (points [next].position);
		car.steerInput = Mathf.Clamp (Mathf.Atan2 (local.x, local.z) * Mathf.Rad2Deg / 30f, -1f, 1f);
		car.motorInput = 1;
	}

	// Put back on the track (RaceManager.RespawnRacer): the lane point to steer to is again the nearest one ahead.
	void Respawned () {
		float best = float.MaxValue;
		for (int i = 0; i < points.Length; i++) {
			float d = Vector3.Distance (transform.position, points [i].position);
			if (d < best && transform.InverseTransformPoint (points [i].position).z > 0) {
				best = d;
				next = i;
			}
		}
	}
}
