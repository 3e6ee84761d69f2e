using UnityEngine;
using System.Collections;

// The player's vehicle: Cars are the player's cars in the garage's order (garageController.cars), all off in the
// scene; the one the garage saved (PlayerPrefs "SelectedCar") is turned on, becomes CP's and the camera's car.
// While CanMove the player's input drives it.
public class vehicleController : MonoBehaviour {
	public bool CanMove;
	public Animator Avatar;
	public CarControllerPlayer CP;
	public GameObject[] Cars = new GameObject[0];

	void Awake () {
		if (Cars.Length > 0) {
			int sel = PlayerPrefs.GetInt ("SelectedCar");
			for (int i = 0; i < Cars.Length; i++)
				Cars [i].SetActive (i == sel);
			CP = Cars [sel].GetComponentInChildren<CarControllerPlayer> ();
		}
	}

	void Start () {
		if (CarCam.CC)
			CarCam.CC.carObj = CP.C_C.transform;
	}

	void Update () {
		Car_Controller car = CP.C_C;
		car.steerInput = CanMove ? Input.GetAxis ("Horizontal") : 0;
		car.motorInput = CanMove ? Input.GetAxis ("Vertical") : 0;
	}
}
