/*
 * Fits and runs the car's upgrade items. Awake publishes the instance in SSC. Start fetches
 * Car_Controller and ConfigCar from the same object, then hands ConfigCar's mount points to the
 * body's CarControllerPlayer. SetUpgrade instantiates Upgrades[index], places it on the matching
 * ConfigCar mount, and records its transforms in actualUpObj[index] so ClearUpdate can destroy
 * them later. Wings, spoiler, engine and both armors act as soon as they are fitted; muffle, nitro
 * and rocket only emit and boost when WrapperUseWeapon is called. The boost coroutines scale
 * Car_Controller values and write the saved values back after a fixed time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class setSelectedCar : MonoBehaviour
{
		/// <summary>
		/// Set in Awake; if several instances exist, the last one to wake is kept.
		/// </summary>
		public static setSelectedCar SSC;
		public Material carNormalM;
		public Material carTransM;
		int selectedCar;
		public Transform[] 			Upgrades;
		int 						indexUp;
		float 						auxhorsepower;
		/// <summary>
		/// Indexed by upgrade number, so it needs more entries than the highest index used; index
		/// 10 needs at least eleven.
		/// </summary>
		public List<ObjClear>		actualUpObj;
		ConfigCar					cc;
		bool						canBoost = false;
		public bool 				flyo = false;
		CarControllerPlayer			ccp;

		bool						canEngineForce = false;
		bool						canSpoilerForce = false;
	
		public Transform			waypointGroup;
	
		public Car_Controller		C_C;
	
		void Awake ()
		{
				SSC = this;
		}
	
		// Use this for initialization
		void Start ()
		{
				// Both components must be fetched before SetBodyCar, because it reads cc.
				C_C = GetComponent <Car_Controller> ();
				cc = GetComponent <ConfigCar> ();
				SetBodyCar ();
		}
	
		// Update is called once per frame
		void Update ()
		{
		}

		public void SetBodyCar ()
		{
				// Copies each mount transform from ConfigCar into the CarControllerPlayer on
				// cc.vehicleBody and gives that controller this component as wings.
				ccp = cc.vehicleBody.GetComponent <CarControllerPlayer> ();
				ccp.PB = cc.Bulletpos;
				ccp.PD = cc.TNTpos;
				ccp.BoP = cc.Bolpos;
				ccp.HP = cc.HammerPos;
				ccp.OP = cc.Oilpos;
				ccp.SP = cc.SpikePos;	
				ccp.wings = this;
				ccp.armBowlPos = cc.armBowling;	
				ccp.armMiscPos = cc.armMisc;
				ccp.ICube = cc.ICube;
		}

		public void ClearUpdate (int ind)
		{
				// Destroys every recorded object in slot ind, then empties the list so the same
				// objects are not destroyed twice.
				for (int i = 0; i < actualUpObj [ind].obj.Count; i++) {
						Destroy (actualUpObj [ind].obj [i].gameObject);
				}
		
				actualUpObj [ind].obj.Clear ();
		}
		
		public void SetUpgrade (int indN, CarControllerPlayer CCP)
		{
				indexUp = indN;
			
				Transform obj = null;
				// Index 0 instantiates nothing, and its branch below does nothing.
				if (indexUp > 0) {
						obj = Instantiate (Upgrades [indexUp], transform.position, transform.rotation) as Transform;
			
				}
			
		
				if (indexUp == 0) {
				}
		
				else if (indexUp == 1) {
						// Setting the parent first makes the copied local position, rotation and
						// scale relative to the mount's parent, so the instance sits exactly where
						// the mount transform does.
						obj.parent = cc.wings.parent;
						obj.transform.localPosition = cc.wings.localPosition;
						obj.transform.localRotation = cc.wings.localRotation;
						obj.transform.localScale = cc.wings.localScale;
						actualUpObj [indexUp].obj.Add (obj);
						wingsuse ();
				}
		
				else if (indexUp == 2) {

						obj.parent = cc.spoiler.parent;
						obj.transform.localPosition = cc.spoiler.localPosition;
						obj.transform.localRotation = cc.spoiler.localRotation;
						obj.transform.localScale = cc.spoiler.localScale;
						actualUpObj [indexUp].obj.Add (obj);
						// The spoiler raises top speed by 10% each time it is fitted; for example,
						// 100 becomes 110, and adding the engine's 20% gives 132.
						canSpoilerForce = true;
						spoilerforce ();
				}

		
				else if (indexUp == 3) {
						obj.parent = cc.trainBumper.parent;
						obj.transform.localPosition = cc.trainBumper.localPosition;
						obj.transform.localRotation = cc.trainBumper.localRotation;
						obj.transform.localScale = cc.trainBumper.localScale;
						actualUpObj [indexUp].obj.Add (obj);
				}
		
				else if (indexUp == 4) {
						obj.parent = cc.muffle.parent;
						obj.transform.localPosition = cc.muffle.localPosition;
						obj.transform.localRotation = cc.muffle.localRotation;
						obj.transform.localScale = cc.muffle.localScale;
						actualUpObj [indexUp].obj.Add (obj);
						// Emission stays off until WrapperUseWeapon starts the muffle coroutine.
						ParticleSystem[] allPS = obj.GetComponentsInChildren<ParticleSystem> ();
						foreach (ParticleSystem ps in allPS) {
								ps.enableEmission = false;
						}
				}
		
				else if (indexUp == 5) {
						obj.parent = cc.electricArmor.parent;
						obj.transform.localPosition = cc.electricArmor.localPosition;
						obj.transform.localRotation = cc.electricArmor.localRotation;
						obj.transform.localScale = cc.electricArmor.localScale;
						// Registered on the controller passed in, then removed ten seconds later
						// by WaitClearUpdate.
						CCP.EArmorO = obj.gameObject;
						actualUpObj [indexUp].obj.Add (obj);
						StartCoroutine (WaitClearUpdate (5));
				}
		
				else if (indexUp == 6) {
						obj.parent = cc.armor.parent;
						obj.transform.localPosition = cc.armor.localPosition;
						obj.transform.localRotation = cc.armor.localRotation;
						obj.transform.localScale = cc.armor.localScale;
						// Stays fitted until CarControllerPlayer.CCP.ArmorUses reaches zero.
						CCP.ArmorO = obj.gameObject;
						actualUpObj [indexUp].obj.Add (obj);
						StartCoroutine (WaitArmorNo ());

				}
		
				else if (indexUp == 7) {

						obj.parent = cc.engine.parent;
						obj.transform.localPosition = cc.engine.localPosition;
						obj.transform.localRotation = cc.engine.localRotation;
						obj.transform.localScale = cc.engine.localScale;
						actualUpObj [indexUp].obj.Add (obj);
						canEngineForce = true;
						engineforce ();
				}

		
				else if (indexUp == 8) {
						// The root is recorded first, so obj[0] is the transform that nitropulse
						// receives. The parts array needs at least as many entries as cc.nitro.
						actualUpObj [indexUp].obj.Add (obj);
						// The root only changes parent and keeps its world pose; each part gets
						// the full local pose of its own mount.
						obj.parent = cc.nitro [0].parent;
						for (int i = 0; i < cc.nitro.Length; i++) {
								obj.GetComponent <nitro> ().parts [i].parent = cc.nitro [i].parent;
								obj.GetComponent <nitro> ().parts [i].localPosition = cc.nitro [i].localPosition;
								obj.GetComponent <nitro> ().parts [i].localRotation = cc.nitro [i].localRotation;
								obj.GetComponent <nitro> ().parts [i].localScale = cc.nitro [i].localScale;
								actualUpObj [indexUp].obj.Add (obj.GetComponent <nitro> ().parts [i]);
						
						}
						ParticleSystem[] allPS = obj.GetComponentsInChildren<ParticleSystem> ();
						foreach (ParticleSystem ps in allPS) {
								ps.enableEmission = false;
						}
				}
		
				else if (indexUp == 9) {

						obj.parent = cc.rocket.parent;
						obj.transform.localPosition = cc.rocket.localPosition;
						obj.transform.localRotation = cc.rocket.localRotation;
						obj.transform.localScale = cc.rocket.localScale;
						actualUpObj [indexUp].obj.Add (obj);
						ParticleSystem[] allPS = obj.GetComponentsInChildren<ParticleSystem> ();
						foreach (ParticleSystem ps in allPS) {
								ps.enableEmission = false;	
						}

				}
				else if (indexUp == 10) {
						// Only the wheel transforms are recorded in slot 10, one per spikeWheels
						// mount.
						for (int i = 0; i < cc.spikeWheels.Length; i++) {
								obj.GetComponent <spikeWheels> ().wheels [i].parent = cc.spikeWheels [i].parent; 
								obj.GetComponent <spikeWheels> ().wheels [i].localPosition = cc.spikeWheels [i].localPosition;
								obj.GetComponent <spikeWheels> ().wheels [i].localRotation = cc.spikeWheels [i].localRotation;
								obj.GetComponent <spikeWheels> ().wheels [i].localScale = cc.spikeWheels [i].localScale;
				
								actualUpObj [indexUp].obj.Add (obj.GetComponent <spikeWheels> ().wheels [i]);
						
						}

				}
		
		}
	
		/// <summary>
		/// Only indices 4, 5, 8 and 9 act. Indices 4, 8 and 9 read obj[0], so that upgrade must
		/// already be fitted. Index 5 fits a new electric armor on CarControllerPlayer.CCP.
		/// </summary>
		public void WrapperUseWeapon (int ind)
		{
				if (ind == 2) {
				}
		
				if (ind == 3) {
				}
		
				if (ind == 4) {
						StartCoroutine (muffle (actualUpObj [4].obj [0]));
				}
		
				if (ind == 5) {
						SetUpgrade (5, CarControllerPlayer.CCP);
				}
		
				if (ind == 6) {
				}
		
				if (ind == 7) {
				}

				if (ind == 8) {
						StartCoroutine (nitropulse (actualUpObj [8].obj [0]));
				}
		
				if (ind == 9) {
						StartCoroutine (Rocket (actualUpObj [9].obj [0]));
				}
		
				if (ind == 10) {
				}
		
		}

		/// <summary>
		/// If two electric armors are fitted within ten seconds, both sit in slot 5, so the first
		/// timer's ClearUpdate destroys both.
		/// </summary>
		IEnumerator WaitClearUpdate (int ind)
		{
				if (ind == 5) {
						CarControllerPlayer.CCP.hasEArmor = true;
				}
				yield return new WaitForSeconds (10f);
				ClearUpdate (ind);
			
				if (ind == 5) {
						CarControllerPlayer.CCP.EArmorO = null;
						CarControllerPlayer.CCP.hasEArmor = false;
				}
		
		}

		IEnumerator WaitArmorNo ()
		{
				CarControllerPlayer.CCP.hasArmor = true;
				// Polls every frame and prints the remaining uses until they reach zero.
				while (CarControllerPlayer.CCP.ArmorUses > 0) {
						print (CarControllerPlayer.CCP.ArmorUses);
						yield return 0;
				}
				ClearUpdate (6);
				CarControllerPlayer.CCP.hasArmor = false;
		}

		void engineforce ()
		{
		
				// Top speed and its cached copy are scaled together so they keep the same ratio.
				float cache = C_C.topspeedCache;
				float topSpeed = C_C.topSpeed;
		
				C_C.topSpeed = topSpeed * 1.2f;
				C_C.topspeedCache = cache * 1.2f;
		}

		void spoilerforce ()
		{
		
				float cache = C_C.topspeedCache;
				float topSpeed = C_C.topSpeed;
		
				C_C.topSpeed = topSpeed * 1.1f;
				C_C.topspeedCache = cache * 1.1f;
		}
	
		/// <summary>
		/// Saves the four Car_Controller values and then raises them: top speed and its cache are
		/// doubled, while torque and boost are multiplied by ten, so a torque of 200 becomes 2000.
		/// After three seconds the saved values are written back and the gear ratio is recalculated
		/// again. The restore puts back whatever the fields held when this coroutine began.
		/// </summary>
		public IEnumerator muffle (Transform g)
		{
				ParticleSystem[] allPS = g.GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem ps in allPS) {
						ps.enableEmission = true;
				}
		
				C_C.isInSpeedBoost = true;
				CarCam.CC.BR.enabled = true;
		
				var originTorque = C_C.engineTorque;
				var originSpeedCache = C_C.topspeedCache;
				var originTopSpeed = C_C.topSpeed;
				var originBoost = C_C.boost;
		
				C_C.topSpeed = originTopSpeed * 2;
				C_C.topspeedCache = originSpeedCache * 2;
				C_C.engineTorque = originTorque * 10;
				C_C.boost = originBoost * 10;
				C_C.RecalculateGearRatio ();
		
				yield return new WaitForSeconds (3f);
		
				C_C.topSpeed = originTopSpeed;
				C_C.engineTorque = originTorque;
				C_C.topspeedCache = originSpeedCache;
				C_C.boost = originBoost;
				C_C.RecalculateGearRatio ();
				CarCam.CC.BR.enabled = false;
				foreach (ParticleSystem ps in allPS) {
						ps.enableEmission = false;
				}
				C_C.isInSpeedBoost = false;
		
				yield return new WaitForSeconds (0.5f);
		
		}

		public void wingsuse ()
		{
				StartCoroutine (wings ());
		}
	
		/// <summary>
		/// Timeline: gravity is off for the first second, WingsRot clears at 2 seconds, the "exit"
		/// bool is on from 3 to 3.1 seconds, and slot 1 is cleared at about 3.833 seconds.
		/// </summary>
		IEnumerator wings ()
		{
				CarControllerPlayer.CCP.WingsRot = true;
				CarControllerPlayer.CCP.usingWings = true;
				C_C.GetComponent <Rigidbody> ().useGravity = false;
				yield return new WaitForSeconds (1f);
				C_C.GetComponent <Rigidbody> ().useGravity = true;
				CarControllerPlayer.CCP.usingWings = false;
				yield return new WaitForSeconds (1f);
				CarControllerPlayer.CCP.WingsRot = false;
				yield return new WaitForSeconds (1f);
				actualUpObj [1].obj [0].GetComponent <Animator> ().SetBool ("exit", true);
				yield return new WaitForSeconds (0.1f);
				actualUpObj [1].obj [0].GetComponent <Animator> ().SetBool ("exit", false);
				yield return new WaitForSeconds (0.733f);
				ClearUpdate (1);
		
		}
	
		/// <summary>
		/// The particles are moved under g's parent. allPS was captured before the move, so the
		/// restore loop still reaches them. Same boost as muffle, but it lasts four seconds.
		/// </summary>
		public IEnumerator nitropulse (Transform g)
		{
		
				ParticleSystem[] allPS = g.GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem ps in allPS) {
						ps.transform.parent = g.parent;
						ps.enableEmission = true;
				}
		
				C_C.isInSpeedBoost = true;
				CarCam.CC.BR.enabled = true;
		
				var originTorque = C_C.engineTorque;
				var originSpeedCache = C_C.topspeedCache;
				var originTopSpeed = C_C.topSpeed;
				var originBoost = C_C.boost;
		
				C_C.topSpeed = originTopSpeed * 2;
				C_C.topspeedCache = originSpeedCache * 2;
				C_C.engineTorque = originTorque * 10;
				C_C.boost = originBoost * 10;
				C_C.RecalculateGearRatio ();
		
				yield return new WaitForSeconds (4f);
				C_C.topSpeed = originTopSpeed;
				C_C.engineTorque = originTorque;
				C_C.topspeedCache = originSpeedCache;
				C_C.boost = originBoost;
				C_C.RecalculateGearRatio ();
				CarCam.CC.BR.enabled = false;
				foreach (ParticleSystem ps in allPS) {
						ps.transform.parent = g.parent;
						ps.enableEmission = false;
				}
				C_C.isInSpeedBoost = false;
		
				yield return new WaitForSeconds (0.1f);
		
		}
	
		/// <summary>
		/// Same boost as muffle, but it lasts five seconds.
		/// </summary>
		public IEnumerator Rocket (Transform g)
		{
		
				ParticleSystem[] allPS = g.GetComponentsInChildren<ParticleSystem> ();
				foreach (ParticleSystem ps in allPS) {
						ps.enableEmission = true;
				}
		
				C_C.isInSpeedBoost = true;
				CarCam.CC.BR.enabled = true;
		
				var originTorque = C_C.engineTorque;
				var originSpeedCache = C_C.topspeedCache;
				var originTopSpeed = C_C.topSpeed;
				var originBoost = C_C.boost;
		
				C_C.topSpeed = originTopSpeed * 2;
				C_C.topspeedCache = originSpeedCache * 2;
				C_C.engineTorque = originTorque * 10;
				C_C.boost = originBoost * 10;
				C_C.RecalculateGearRatio ();
		
				yield return new WaitForSeconds (5f);
		
				C_C.topSpeed = originTopSpeed;
				C_C.engineTorque = originTorque;
				C_C.topspeedCache = originSpeedCache;
				C_C.boost = originBoost;
				C_C.RecalculateGearRatio ();
				CarCam.CC.BR.enabled = false;
				foreach (ParticleSystem ps in allPS) {
						ps.enableEmission = false;
				}
				C_C.isInSpeedBoost = false;
		
				yield return new WaitForSeconds (0.5f);
		
		}

		/// <summary>
		/// Eases localScale with the same clamped SmoothStep pattern, so the scale ends exactly at
		/// endpos.
		/// </summary>
		public IEnumerator SmoothSize (Vector3 startpos, Vector3 endpos, float seconds, Transform trans)
		{
				float t = 0.0F;
		
				while (t <= 1.0) {
						t += Time.deltaTime / seconds;
						trans.localScale = Vector3.Lerp (startpos, endpos, Mathf.SmoothStep (0.0F, 1.0F, t));
						yield return 0;
				}
		}
	
}
