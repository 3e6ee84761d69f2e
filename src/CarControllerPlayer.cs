using UnityEngine;
using System.Collections;

public class CarControllerPlayer : MonoBehaviour {
	public static CarControllerPlayer CCP;
	public Car_Controller C_C;
	public CarAIController[] CC = new CarAIController[0];
	public int poscar;
	public int Lap;
	public int ind;
	public bool isInDamage;
	public bool hasArmor;
	public bool hasEArmor;
	public int ArmorUses;
	public GameObject ArmorO;
	public GameObject EArmorO;
	public Animator Driver;
	public bool WingsRot;
	public bool usingWings;
	[HideInInspector] public bool isInSpiral;
	public setSelectedCar wings;
	public Transform PB, PD, BoP, HP, OP, SP, armBowlPos, armMiscPos, ICube;

	Statistics S;
	bool onAir;
	float airStart;

	void Awake(){
		CCP = this;
		if (!C_C)
			C_C = GetComponentInParent<Car_Controller> ();
	}

	void Start(){
		S = C_C.GetComponentInChildren<Statistics> ();
	}

	// The player's twin of CarAIController.Update: place and node from the statistics, the driver leaning with the steer.
	void Update(){
		if (S) {
			poscar = S.rank;
			ind = S.currentNodeNumber;
		}
		float h = C_C.steerInput;
		if (Driver) {
			Driver.SetBool ("Der", h >= 0.1f);
			Driver.SetBool ("Izq", h <= -0.1f);
		}
		// After a jump (OnAir): no ground below 3 s later (the time in a spiral not counted), back on the last passed node.
		if (onAir) {
			if (isInSpiral)
				airStart = Time.time;
			if (Time.time - airStart >= 3) {
				onAir = false;
				if (!Physics.Raycast (transform.position, -Vector3.up, 5))
					RaceManager.instance.RespawnRacer (C_C.transform, S.lastPassedNode, 0.0f);
			}
		}
	}

	public void WrapperSoundHit(){
		controlAudio.CA.WrapperPlaySoundAvatar (1, 0, transform);
	}

	public void WrapperSoundJump(){
		controlAudio.CA.WrapperPlaySoundAvatar (2, 0, transform);
	}

	public void WrapperDriverJump(){
		StartCoroutine (DriverJump ());
	}

	IEnumerator DriverJump(){
		Driver.SetBool ("Jump", true);
		yield return new WaitForSeconds (0.1f);
		Driver.SetBool ("Jump", false);
	}

	// The car takes off from a jump (JumpCollider): its air time counts from now, and wings chosen in the garage fly once.
	public void OnAir(){
		onAir = true;
		airStart = Time.time;
		if (wings && wings.flyo) {
			wings.flyo = false;
			wings.SetUpgrade (1, this);
		}
	}

	public void WrapperWaitReset(){
		RaceManager.instance.RespawnRacer (C_C.transform, S.lastPassedNode, 0.0f);
	}

	// Weapons: the player's twins of CarAIController's, aimed at the opponents in CC by poscar. Arms holds the
	// weapon prefabs at CarAIController's indices (0 bullet, 1 dynamite, 2 spikes, 3 puddle, 4 bowling ball,
	// 5 hammer, 6 thunder); the ray and the ice come from ICube.
	public GameObject[] Arms = new GameObject[0];
	public GameObject slingShot;
	GameObject bulletAux, ballAux;

	Collider OwnCollider(){
		return C_C.GetComponentInChildren<colliderController> ().GetComponent<Collider> ();
	}

	// The bullet runs along the road to the leader; the leader's own bullet only runs ahead.
	public void shootbullet(){
		if (!bulletAux)
			bulletAux = new GameObject ("BulletGoAux(" + gameObject.name + ")");
		BulletRoad road = Arms [0].GetComponent<BulletRoad> ();
		road.AuxGO = bulletAux;
		road.offset = 3;
		road.S = S;
		road.startb = S.currentNodeNumber;
		road.Target = null;
		road.Target2 = null;
		for (int i = 0; i < CC.Length; i++) {
			if (CC [i].poscar == 1 && poscar != 1)
				road.Target = CC [i];
		}
		var go = (GameObject)Instantiate (Arms [0], PB.position, PB.rotation);
		go.GetComponentInChildren<BulletIm> ().C_C = C_C;
		go.SetActive (true);
		Physics.IgnoreCollision (OwnCollider (), go.GetComponentInChildren<BulletIm> ().GetComponent<Collider> ());
	}

	public void setdynamite(){
		var go = (GameObject)Instantiate (Arms [1], PD.position, PD.rotation);
		go.SetActive (true);
	}

	public void setspikes(){
		var go = (GameObject)Instantiate (Arms [2], SP.position, SP.rotation);
		go.SetActive (true);
	}

	public void setPuddle(){
		var go = (GameObject)Instantiate (Arms [3], OP.position, OP.rotation);
		go.GetComponent<puddle> ().C_C = C_C;
		go.SetActive (true);
	}

	// The bowling ball rolls ahead along the road, is put out after 7 s and goes 3 s later.
	public void sendbole(){
		if (!ballAux)
			ballAux = new GameObject ("BallGoAux(" + gameObject.name + ")");
		var go = (GameObject)Instantiate (Arms [4], BoP.position + Vector3.up * 4.5f, BoP.rotation);
		go.GetComponentInChildren<Ball> ().C_C = C_C;
		BulletRoadB road = go.GetComponent<BulletRoadB> ();
		road.AuxGO = ballAux;
		road.startb = S.currentNodeNumber;
		road.S = S;
		go.SetActive (true);
		StartCoroutine (WaitDestroyB (go));
	}

	IEnumerator WaitDestroyB(GameObject bb){
		yield return new WaitForSeconds (7);
		bb.GetComponentInChildren<Renderer> ().enabled = false;
		bb.GetComponentInChildren<Rigidbody> ().isKinematic = true;
		bb.GetComponentInChildren<Collider> ().enabled = false;
		foreach (AudioSource a in bb.GetComponentsInChildren<AudioSource> ()) {
			a.Stop ();
			a.enabled = false;
		}
		Destroy (bb, 3);
	}

	// The hammer grows on the car, turns to the closest other car and smashes, shrinks, is put out after 20 s and goes 3 s later.
	public void actHamm(){
		var go = (GameObject)Instantiate (Arms [5], HP.position, HP.rotation);
		go.transform.parent = transform;
		go.GetComponentInChildren<Smash> ().C_C = C_C;
		go.SetActive (true);
		Physics.IgnoreCollision (OwnCollider (), go.GetComponentInChildren<Smash> ().GetComponent<Collider> ());
		StartCoroutine (HammerLife (go));
		go.GetComponent<Hammer> ().Smash ();
	}

	IEnumerator HammerLife(GameObject hm){
		yield return StartCoroutine (SizeHammer (0.001f, 0.013f, hm.transform));
		yield return new WaitForSeconds (0.5f);
		yield return StartCoroutine (SizeHammer (0.013f, 0.001f, hm.transform));
		yield return new WaitForSeconds (17.5f);
		hm.GetComponent<Animator> ().enabled = false;
		hm.GetComponentInChildren<Collider> ().enabled = false;
		hm.GetComponentInChildren<Renderer> ().enabled = false;
		Destroy (hm, 3);
	}

	IEnumerator SizeHammer(float from, float to, Transform hm){
		for (float t = 0; t <= 1;) {
			t += Time.deltaTime;
			hm.localScale = Vector3.one * Mathf.Lerp (from, to, Mathf.SmoothStep (0f, 1f, t));
			yield return null;
		}
	}

	// The thunder strikes the car just ahead.
	public void shootThunder(){
		Arms [6].GetComponent<ThunderIm> ().C_C = C_C;
		for (int i = 0; i < CC.Length; i++) {
			if (CC [i].poscar - poscar == -1) {
				Arms [6].GetComponent<EffectSettings> ().Target = CC [i].Car.gameObject;
				var go = (GameObject)Instantiate (Arms [6], CC [i].Car.position + Vector3.up * 5, CC [i].Car.rotation);
				go.SetActive (true);
				Physics.IgnoreCollision (OwnCollider (), go.GetComponent<Collider> ());
			}
		}
	}

	public void RayG(){
		IceCube ice = ICube.GetComponent<IceCube> ();
		ice.C_C = C_C;
		ice.S = S;
		ice.RayRg (true);
	}

	public void Frozen(){
		IceCube ice = ICube.GetComponent<IceCube> ();
		ice.C_C = C_C;
		ice.S = S;
		ice.Frozen (true);
	}

	// The slingshot is left at the last node passed, facing back, for the cars behind.
	public void SetSlingShot(){
		var sling = (GameObject)Instantiate (slingShot, transform.position, transform.rotation);
		sling.transform.position = S.lastPassedNode.position;
		sling.transform.forward = -C_C.transform.forward;
	}
}
