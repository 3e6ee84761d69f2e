using UnityEngine;
using System.Collections;

/// <summary>
/// The bullet's head: the car it reaches stops, spins (damageRot) and is uncontrollable for 2 s; the bullet hides at
/// once and goes when the car is back. The player (C_C) is hit only when not already damaged; with hasArmor the hit
/// costs one ArmorUses instead, with only hasEArmor it is blocked for free.
/// </summary>
public class BulletIm : MonoBehaviour {
	public Car_Controller C_C;

	void OnTriggerEnter (Collider Col) {
		if (Col.tag == "PlayCol" && !CarControllerPlayer.CCP.isInDamage) {
			if (!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor)
				StartCoroutine (Hit (C_C, C_C.GetComponentInChildren<CarControllerPlayer> ()));
			else {
				if (CarControllerPlayer.CCP.hasArmor)
					CarControllerPlayer.CCP.ArmorUses--;
				Destroy (transform.root.gameObject);
			}
		}
		if (Col.tag == "OppCol")
			StartCoroutine (Hit (Col.GetComponent<colliderController> ().CC, null));
	}

	IEnumerator Hit (Car_Controller car, CarControllerPlayer player) {
		GetComponent<Collider> ().enabled = false;
		foreach (Renderer r in transform.root.GetComponentsInChildren<Renderer> ())
			r.enabled = false;
		if (player) {
			player.isInDamage = true;
			player.WrapperSoundHit ();
		} else
			car.GetComponentInChildren<CarAIController> ().WrapperSoundHit ();
		car.controllable = false;
		car.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		car.GetComponent<damageRot> ().WrapperPlayRot ();
		yield return new WaitForSeconds (2);
		car.controllable = true;
		if (player)
			player.isInDamage = false;
		Destroy (transform.root.gameObject);
	}
}
