using UnityEngine;
using System.Collections;

public class CarCam : MonoBehaviour {
	public static CarCam CC;
	public Behaviour BR;
	public Transform carObj;
}
