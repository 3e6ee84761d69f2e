/*
 * Trigger on a jump that, when a car's collision body enters, finds the car's controller through
 * colliderController.CC and starts the jump sound and driver jump; the player car is also marked
 * as in the air first.
 */
using UnityEngine;

public class JumpCollider : MonoBehaviour {

	void OnTriggerEnter(Collider car){
		if (car.tag == "OppCol") {
			car.GetComponent<colliderController>().CC.GetComponentInChildren<CarAIController>().WrapperSoundJump();
			car.GetComponent<colliderController>().CC.GetComponentInChildren<CarAIController>().WrapperDriverJump();
		}
		if (car.tag == "PlayCol") {
			car.GetComponent<colliderController>().CC.GetComponentInChildren<CarControllerPlayer>().OnAir();
			car.GetComponent<colliderController>().CC.GetComponentInChildren<CarControllerPlayer>().WrapperSoundJump();
			car.GetComponent<colliderController>().CC.GetComponentInChildren<CarControllerPlayer>().WrapperDriverJump();
		}
	}
}
