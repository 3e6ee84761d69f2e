using UnityEngine;

///////////////////////////////////////////////
//
//CFX_Demo_Translate.cs
//
// Moves a particle effect along a direction defined by its current rotation
//
///////////////////////////////////////////////
public class CFX_Demo_Translate: MonoBehaviour {
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public bool gravity = false;
	Vector3 dir;
	
	void Start () {
		dir = new Vector3(Random.Range(0f,360f),Random.Range(0f,360f),Random.Range(0f,360f));
		// An axis scaled by 0 stays at 0, so the default randomizes only the Z angle.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}
	
	void  Update (){
		// Self space, so the direction follows the randomized rotation.
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
