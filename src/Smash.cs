using UnityEngine;
using System.Collections;

/// <summary>
/// The hammer's head: the car it smashes is held and flattened for 3 s. The player (C_C) is hit only when not
/// already damaged; with hasArmor the hit costs one ArmorUses instead, with only hasEArmor it does nothing. An
/// opponent already held (not controllable) is left alone.
/// </summary>
public class Smash : MonoBehaviour {
	public Car_Controller C_C;

	void OnTriggerEnter (Collider Col) {
		if (Col.tag == "PlayCol" && !CarControllerPlayer.CCP.isInDamage) {
			if (!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor)
				StartCoroutine (Flatten (C_C, C_C.GetComponentInChildren<CarControllerPlayer> ()));
			else if (CarControllerPlayer.CCP.hasArmor)
				CarControllerPlayer.CCP.ArmorUses--;
		}
		if (Col.tag == "OppCol" && Col.GetComponent<colliderController> ().CC.controllable)
			StartCoroutine (Flatten (Col.GetComponent<colliderController> ().CC, null));
	}

	IEnumerator Flatten (Car_Controller car, CarControllerPlayer player) {
		if (player) {
			player.isInDamage = true;
			player.WrapperSoundHit ();
		} else
			car.GetComponentInChildren<CarAIController> ().WrapperSoundHit ();
		Vector3 scale = car.transform.localScale;
		car.GetComponent<Rigidbody> ().isKinematic = true;
		car.controllable = false;
		car.transform.localScale = new Vector3 (scale.x, scale.y * 0.3f, scale.z);
		yield return new WaitForSeconds (3);
		car.transform.localScale = scale;
		car.GetComponent<Rigidbody> ().isKinematic = false;
		car.controllable = true;
		if (player)
			player.isInDamage = false;
	}
}
