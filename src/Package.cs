/*
 * Pickup that rotates in place and, when a car touches it, gives its reward and removes itself
 * once its sound has finished. The player car gains pointsC points and notifies the weapon
 * controller; an opponent car gets activearmO instead.
 */
using UnityEngine;
using System.Collections;

public class Package : MonoBehaviour {
	public bool CanRot;
	public int pointsC;
	public AudioSource soundObj;
	public GameObject effect;
	public UIControl UC;
	public vehicleController VC;
	// Use this for initialization
	void Start () {
		if (!soundObj) {
		}
	
	}
	
	// Update is called once per frame
	void Update () {

		if (CanRot)
			transform.Rotate (Vector3.forward * Time.deltaTime * 90);
	}
	public void WrapperSound(){
		StartCoroutine (sound());
	}

	/// <summary>
	/// The renderer, collider and particles are turned off at once, so the pickup vanishes and
	/// cannot trigger again while the sound plays; the object is destroyed after the sound stops.
	/// </summary>
	IEnumerator sound(){
		soundObj.Play();
		GetComponentInChildren<Renderer>().enabled = false;
		GetComponent<Collider>().enabled = false;
		ParticleSystem[] all = GetComponentsInChildren<ParticleSystem> ();
		foreach (ParticleSystem go in all) {
			go.gameObject.SetActive(false);
		}
		if(effect)
		{
			// The effect spawns 5 units above the pickup.
			Vector3 newPos = new Vector3(transform.position.x,transform.position.y + 5,transform.position.z);
			Instantiate(effect,newPos,transform.rotation);
		}
		while (soundObj.isPlaying) {
			yield return 0;
		}
		Destroy (gameObject);
	}
	void OnTriggerEnter(Collider Col){
		if (Col.tag == "PlayCol") {
			UIControl.UIC.AddPoints(pointsC);
			WrapperSound();
			weapUpgController.WUC.TakedPack();
		} else if (Col.tag == "OppCol") {
			Col.GetComponent<colliderController>().CC.GetComponentInChildren<CarAIController>().activearmO();
			WrapperSound();
		}
	}
}
