using UnityEngine;
using System.Collections;

/// <summary>
/// Rolls the bowling ball along the race path (the nodes beside S.lastPassedNode) from node startb, on the road.
/// AuxGO marks the point it rolls to.
/// </summary>
public class BulletRoadB : MonoBehaviour {
	public GameObject AuxGO;
	public int startb;
	public Statistics S;
	const float speed = 30;
	Transform path;
	int node;

	void Start () {
		path = S.lastPassedNode.parent;
		node = startb % path.childCount;
	}

	void Update () {
		Vector3 point = path.GetChild (node).position;
		if (Vector3.Distance (transform.position, point) < 1)
			node = (node + 1) % path.childCount;
		AuxGO.transform.position = point;
		transform.position = Vector3.MoveTowards (transform.position, point, speed * Time.deltaTime);
	}
}
