using UnityEngine;

///////////////////////////////////////////////
//
//CFX_Demo_RotateCamera.cs
//
// Rotates the Camera around its target, for the demo effects only
//
///////////////////////////////////////////////
public class CFX_Demo_RotateCamera : MonoBehaviour {
	public static bool rotating = true;
	public Transform rotationCenter;
	public float speed = 30;

	void  Update (){
		// Speed is degrees per second around world up; 30 takes 12 s per turn.
		if(rotating)
			transform.RotateAround (rotationCenter.position, Vector3.up, speed * Time.deltaTime);
	}
}
