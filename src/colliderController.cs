using UnityEngine;
using System.Collections;

public class colliderController : MonoBehaviour {
	public Car_Controller CC;
	public Statistics S;
}
