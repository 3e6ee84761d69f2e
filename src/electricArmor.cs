/*
 * Spins both parts around this object's position on the world up axis at 270 degrees per second.
 */
using UnityEngine;

public class electricArmor : MonoBehaviour {
	public Transform electricPart;
	public Transform electricPart2;
	// Update is called once per frame
	void Update () {
		electricPart.RotateAround(transform.position,Vector3.up, Time.deltaTime*270f);
		electricPart2.RotateAround(transform.position,Vector3.up, Time.deltaTime*270f);
	}
}
