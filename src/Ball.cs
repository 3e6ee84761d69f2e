using UnityEngine;
using System.Collections;

/// <summary>
/// A projectile that briefly freezes and flattens the car it hits.
/// </summary>
public class Ball : MonoBehaviour {

	public float forcex,radius;

	public Car_Controller C_C;
	public AudioSource BL;
	void Start () {
		controlAudio.CA.WrapperPlaySound (0, transform, "weapon", false);
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.right*Time.deltaTime*180,Space.Self);
	}

	void OnTriggerEnter(Collider Col){
		// Trigger and collision contacts both start implad; a car already held is left alone.
		if (Col.tag == "OppCol") {
			StartCoroutine(implad(Col));
		}
	
	}
	void OnCollisionEnter(Collision Col){
		// Hits are ignored while isInDamage is set. With hasArmor a hit costs one ArmorUses, and
		// with only hasEArmor it has no effect.
		if (Col.collider.tag == "PlayCol" && !CarControllerPlayer.CCP.isInDamage) {
			if (!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor)
				StartCoroutine (impla ());
			else if (CarControllerPlayer.CCP.hasArmor) {
				CarControllerPlayer.CCP.ArmorUses--;
			}
		}
		if (Col.collider.tag == "OppCol")
		{
			StartCoroutine(implad(Col.collider));
		}
	}

	IEnumerator impla(){
		// Acts on the assigned C_C, not on whatever collider was hit.
		Car_Controller ccAI=C_C;
		// Set before the wait so further hits ignore the player until the 3 seconds end.
		ccAI.GetComponentInChildren<CarControllerPlayer> ().isInDamage=true;
		C_C.GetComponentInChildren<CarControllerPlayer> ().WrapperSoundHit();
		Vector3 actualScale=ccAI.transform.localScale;//guarda cuanta escala tenia el carro, lo pone al ras del suelo y lo vuelve a la escala original
		// Kinematic and uncontrollable holds the car still, and y scale 1 flattens it.
		ccAI.GetComponent<Rigidbody> ().isKinematic = true;
		ccAI.controllable = false;
		controlAudio.CA.WrapperPlaySound (0, ccAI.transform, "damage", true);
		ccAI.transform.localScale = new Vector3 (ccAI.transform.localScale.x,1,ccAI.transform.localScale.z);
		yield return new WaitForSeconds (3);
		ccAI.transform.localScale = actualScale;
		controlAudio.CA.WrapperPlaySound (1, ccAI.transform, "damage", true);
		ccAI.GetComponent<Rigidbody> ().isKinematic = false;
		ccAI.controllable = true;
		ccAI.GetComponentInChildren<CarControllerPlayer>().isInDamage=false;
	}
	IEnumerator implad(Collider Col){
		// The hit collider needs a colliderController whose CC is the car to disable.
		Car_Controller ccAI=Col.GetComponent<colliderController>().CC;
		// A second hit while the car is held would save the flattened scale and restore it last.
		if (!ccAI.controllable)
			yield break;
		ccAI.GetComponentInChildren<CarAIController> ().WrapperSoundHit();
		Vector3 actualScale=ccAI.transform.localScale;
		ccAI.GetComponent<Rigidbody> ().isKinematic = true;
		ccAI.controllable = false;
		controlAudio.CA.WrapperPlaySound (0, ccAI.transform, "damage", true);
		ccAI.transform.localScale = new Vector3 (ccAI.transform.localScale.x,1,ccAI.transform.localScale.z);
		yield return new WaitForSeconds (3);
		ccAI.transform.localScale = actualScale;
		controlAudio.CA.WrapperPlaySound (1, ccAI.transform, "damage", true);
		ccAI.GetComponent<Rigidbody> ().isKinematic = false;
		ccAI.controllable = true;
	}

}
