/*
 * Spawns the ice and laser weapon models at a mount point and fires two homing attacks, a wave and
 * a beam, by setting up a BulletRoad template and then cloning it. Frozen and RayRg each start a
 * coroutine that picks a target, writes it into the template's BulletRoad along with a start node,
 * particleGo and S, and then instantiates the template so the clone starts with those values. The
 * opponent list CC is refreshed from RaceManager every frame while that manager exists, so
 * targeting uses its current car list.
 */
using UnityEngine;
using System.Collections;

public class IceCube : MonoBehaviour {

	public CarAIController[] CC = new CarAIController[0];
	public GameObject IceCubeO;
	public GameObject wave;
	public GameObject waveaux;
	public GameObject Rayaux;
	public GameObject RayR;
	public BulletRoad PCB;
	public Car_Controller C_C;
	public LayerMask mask;
	public float range;
	public GameObject Aux;
	public Transform prefabLaser;
	public Transform laserPos;
	public Transform prefabIce;
	public GameObject particleGo;
	public Statistics S;
	// Use this for initialization
	void Start () {
		// Named after this object, so each IceCube gets its own empty holder, which is handed to
		// every projectile it fires as AuxGO.
		particleGo = new GameObject ("Ray"+gameObject.name);
	}
	
	// Update is called once per frame
	void Update () {
		if (RaceManager.instance) 
			CC = RaceManager.instance.CC;
	}

	/// <summary>
	/// ShowIce and ShowRay place a model at laserPos, under the same parent and with the same
	/// scale, and register it as the weapon controller's current prefab; the T variants return the
	/// model instead.
	/// </summary>
	public void ShowIce(){
		Transform ice = Instantiate(prefabIce, laserPos.position, laserPos.rotation) as Transform;
		ice.parent = laserPos.parent;
		ice.localScale = laserPos.localScale;
		weapUpgController.WUC.actualPref = ice.gameObject;
	}
	public void ShowRay(){
		Transform laser = Instantiate(prefabLaser, laserPos.position, laserPos.rotation) as Transform;
		laser.parent = laserPos.parent;
		laser.localScale = laserPos.localScale;
		weapUpgController.WUC.actualPref = laser.gameObject;
	}

	public Transform ShowIceT(){
		Transform ice = Instantiate(prefabIce, laserPos.position, laserPos.rotation) as Transform;
		ice.parent = laserPos.parent;
		ice.localScale = laserPos.localScale;
		return ice;
	}
	
	public Transform ShowRayT(){
		Transform laser = Instantiate(prefabLaser, laserPos.position, laserPos.rotation) as Transform;
		laser.parent = laserPos.parent;
		laser.localScale = laserPos.localScale;
		return laser;
	}

	public void Frozen(bool p){
		StartCoroutine (Frozen_IE (p));
	}

	IEnumerator Frozen_IE(bool p){
		int rnd =0;
		PCB = wave.GetComponent<BulletRoad>();
		bool enter = false;
		PCB.Target = null;
		PCB.Target2 = null;
		// When p is set or the player is in damage, an opponent from CC is targeted; otherwise the
		// player car becomes Target2. On the opponent path, Random.Range and CC[rnd] need at least
		// one car in CC.
		if(p || CarControllerPlayer.CCP.isInDamage){
			// Picks the last car whose poscar is smaller than the player's: with player poscar 3
			// and CC poscars 1, 2 and 4, indices 0 and 1 match, so rnd ends as 1.
			for(int i = 0;i < CC.Length;i++){
				if(C_C.gameObject.GetComponentInChildren<CarControllerPlayer>().poscar > CC[i].poscar){
					rnd = i;
					enter = true;
				}
			}
			// No car has a smaller poscar, so a random car is chosen and the start node moves one
			// past the current one.
			if(!enter)
			{
				rnd = Random.Range(0,CC.Length);
				PCB.startb = S.currentNodeNumber + 1;
			}
			else
				PCB.startb = S.currentNodeNumber;
			PCB.Target = CC[rnd];
		}else
			PCB.Target2 = CarControllerPlayer.CCP;
		
		PCB.AuxGO = particleGo;
		
		PCB.S = S;
		
		PCB.offset = 1.5f;

		// The fields above were written on the wave template itself, and the clone copies them at
		// this call.
		GameObject WV = Instantiate(wave,transform.position,transform.rotation) as GameObject;
		WV.SetActive(true);
		if (p)
			WV.GetComponentInChildren<Brezze>().player = false;
		else
			WV.GetComponentInChildren<Brezze>().player = true;
		yield return new WaitForSeconds(0.5f);
	}
	
	public void RayRg(bool p){
		StartCoroutine (RayRG_IE (p));
	}
	
	IEnumerator RayRG_IE(bool p){
		int rnd =0;
		PCB = RayR.GetComponent<BulletRoad>();
		bool enter = false;
		PCB.Target = null;
		PCB.Target2 = null;
		if(p || CarControllerPlayer.CCP.isInDamage){

		for(int i = 0;i < CC.Length;i++){
			if(C_C.gameObject.GetComponentInChildren<CarControllerPlayer>().poscar > CC[i].poscar){
				rnd = i;
				enter = true;
			}
		}
		if(!enter)
		{
			rnd = Random.Range(0,CC.Length);
			PCB.startb = S.currentNodeNumber + 1;
		}
		else
			PCB.startb = S.currentNodeNumber;
		PCB.Target = CC[rnd];
		}else
			PCB.Target2 = CarControllerPlayer.CCP;

		PCB.AuxGO = particleGo;
		PCB.S = S;
		PCB.offset = 1.5f;
		GameObject WV = Instantiate(RayR,transform.position,transform.rotation) as GameObject;
		// Parenting the beam, zeroing its local position and then unparenting it puts it at this
		// object's origin in world space, detached from this object.
		WV.transform.parent = transform;
		WV.transform.localPosition = Vector3.zero;
		WV.transform.parent = null;
		WV.SetActive(true);

		if (p)
			WV.GetComponentInChildren<Beam>().player = false;
		else
			WV.GetComponentInChildren<Beam>().player = true;

		// Passing true includes inactive children, so colliders that are enabled later are covered
		// too.
		BoxCollider[] allC = WV.GetComponentsInChildren<BoxCollider>(true);

		// The firing car's collider ignores every beam box collider, so the beam does not hit its
		// own shooter; p decides which car counts as the shooter.
		if(p){
			colliderController shooter = C_C.gameObject.GetComponentInChildren<colliderController>();

			foreach (Collider c in allC) {
				Physics.IgnoreCollision(shooter.GetComponent<Collider>(),c);
			}
		}else
		{
			colliderController shooter = transform.parent.gameObject.GetComponentInChildren<colliderController>();
			
			foreach (Collider c in allC) {
				Physics.IgnoreCollision(shooter.GetComponent<Collider>(),c);
			}
		}
		yield return new WaitForSeconds(0.5f);
	}
	
}
