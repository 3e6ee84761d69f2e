using UnityEngine;
using System.Collections;

/// <summary>
/// Runs its object along the race path (the nodes beside S.lastPassedNode) from node startb, offset above the
/// road, and straight at Target (an AI) or Target2 (the player) once that car is nearer than the next node.
/// AuxGO marks the point it runs to.
/// </summary>
public class BulletRoad : MonoBehaviour {
	public GameObject AuxGO;
	public float offset;
	public Statistics S;
	public CarAIController Target;
	public CarControllerPlayer Target2;
	public int startb;
	const float speed = 40;
	Transform path;
	int node;

	void Start () {
		path = S.lastPassedNode.parent;
		node = startb % path.childCount;
	}

	void Update () {
		Transform car = Target ? Target.Car : Target2 ? Target2.C_C.transform : null;
		Vector3 point = path.GetChild (node).position + Vector3.up * offset;
		if (car && Vector3.Distance (transform.position, car.position) <= Vector3.Distance (transform.position, point))
			point = car.position;
		else if (Vector3.Distance (transform.position, point) < 1)
			node = (node + 1) % path.childCount;
		AuxGO.transform.position = point;
		transform.position = Vector3.MoveTowards (transform.position, point, speed * Time.deltaTime);
	}
}
