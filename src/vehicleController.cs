using UnityEngine;
using System.Collections;

public class vehicleController : MonoBehaviour {
	public bool CanMove;
	public Animator Avatar;
	public CarControllerPlayer CP;
}
