using UnityEngine;
using System.Collections;

// The race camera: follows carObj from behind and above, looking at it. BR is the effect turned on during boosts.
public class CarCam : MonoBehaviour {
	public static CarCam CC;
	public Behaviour BR;
	public Transform carObj;

	const float distance = 6;
	const float height = 2.5f;
	const float damping = 5;

	void Awake () {
		CC = this;
	}

	void LateUpdate () {
		if (!carObj)
			return;
		Vector3 wanted = carObj.position - carObj.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp (transform.position, wanted, Mathf.Clamp01 (damping * Time.deltaTime));
		transform.LookAt (carObj.position);
	}
}
