/*
 * A trigger hazard that plays its sound at start and stuns whichever car touches it. An opponent
 * collider, or a player with no armor of either kind, starts a coroutine that turns control off,
 * adds an upward impulse, swaps every child renderer to the burn material and plays the damageRot
 * effect. Control returns after 2 seconds, and 2 seconds later the saved materials are restored
 * and the hazard destroys itself. An armored player destroys it at once, and ArmorUses drops only
 * for hasArmor, not hasEArmor.
 */
using UnityEngine;
using System.Collections;

public class ThunderIm : MonoBehaviour {

	public Car_Controller C_C;
	public float forcex;
	public float radius;
	public Material burn;
	public AudioSource TD;

	public MeshRenderer[] MatCar = new MeshRenderer[0];
	public Material[] MatCha = new Material[0];

	// Use this for initialization
	void Start () {
		TD.Play ();
	}
	
	void OnTriggerEnter (Collider Col) {
		if(Col.tag=="OppCol"){
			// Turning the collider off keeps later trigger contacts from starting a second
			// coroutine on the same hazard while the first one runs.
			GetComponent <Collider>().enabled=false;
			StartCoroutine(AIShock(Col));
		}		
		if(Col.tag=="PlayCol"){
			if(!CarControllerPlayer.CCP.hasArmor && !CarControllerPlayer.CCP.hasEArmor){
				GetComponent <Collider>().enabled=false;
				StartCoroutine (Shock());
			}else{
				Destroy(gameObject);
				if(CarControllerPlayer.CCP.hasArmor){
					CarControllerPlayer.CCP.ArmorUses--;
				}
			}
		}
	}	

	IEnumerator AIShock(Collider Col){
		UIControl.UIC.WrapperElectrifyEffect();

		Car_Controller ccAI = Col.GetComponent<colliderController> ().CC;
		ccAI.GetComponentInChildren<CarAIController> ().WrapperSoundHit();
		ccAI.controllable=false;
		ccAI.GetComponent<Rigidbody>().isKinematic=true;
		ccAI.GetComponent<Rigidbody>().isKinematic=false;
		ccAI.GetComponent<Rigidbody>().AddForce (Vector3.up*forcex,ForceMode.Impulse);
		// Opponents also get an explosion force from the hazard's position, with a 6 unit upward
		// modifier, which the player version does not apply.
		ccAI.gameObject.GetComponent<Rigidbody>().AddExplosionForce(forcex, transform.position,radius,6f,ForceMode.Impulse);
		
		Renderer[] allRen = ccAI.GetComponentsInChildren <Renderer>();
		// Materials are saved by renderer index so that the same index can restore them after the
		// 4 second stun.
		Material[] allM = new Material[allRen.Length];
		for (int i =0; i <allRen.Length;i++){allM[i]=allRen[i].material;allRen[i].material=burn;}
		ccAI.gameObject.GetComponent<damageRot>().WrapperPlayRot();
		yield return new  WaitForSeconds (2f);
		ccAI.controllable=true;
		yield return new  WaitForSeconds (2f);
				for (int i =0; i <allRen.Length;i++){allRen[i].material=allM[i];}
		Destroy (gameObject);
	}


	IEnumerator Shock(){
		UIControl.UIC.WrapperElectrifyEffect();

		C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = true;
		C_C.GetComponentInChildren<CarControllerPlayer>().WrapperSoundHit();
		C_C.controllable=false;
		C_C.GetComponent<Rigidbody>().isKinematic=true;
		C_C.GetComponent<Rigidbody>().isKinematic=false;
		C_C.GetComponent<Rigidbody>().AddForce (Vector3.up*forcex,ForceMode.Impulse);
		
		Renderer[] allRen = C_C.gameObject.GetComponentsInChildren <Renderer>();
		Material[] allM = new Material[allRen.Length];
		for (int i =0; i <allRen.Length;i++){allM[i]=allRen[i].material;allRen[i].material=burn;}
		C_C.gameObject.GetComponent<damageRot>().WrapperPlayRot();
		yield return new  WaitForSeconds (2f);
		C_C.controllable=true;
		yield return new  WaitForSeconds (2f);
		for (int i =0; i <allRen.Length;i++){
			// This skips renderers destroyed during the wait, because a destroyed Unity object
			// tests false here.
			if(allRen[i]){
				allRen[i].material=allM[i];
			}
		}
		// isInDamage is cleared only at the end, so it stays true for the full 4 seconds.
		C_C.GetComponentInChildren<CarControllerPlayer>().isInDamage = false;
		Destroy (gameObject);
	}
}
