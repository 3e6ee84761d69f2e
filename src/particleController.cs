/*
 * Activates and moves particle effects chosen by two inspector enums: Effect1 runs once from the
 * Start coroutine, and Effect2 runs whenever CallAction is called. RotAround and RotAroundAndMove
 * set flags that Update reads every frame to spin the particle around centerRotate.
 * RotAroundAndMove also keeps starting SmoothMoveZAxis coroutines that move the particle's local z
 * back and forth. Craters and MultipleShot spread their work over time with waits inside Start.
 */
using UnityEngine;
using System.Collections;

public class particleController : MonoBehaviour
{
		/// <summary>
		/// Start handles OnlyActive, ActiveAndUnparent, RotAround, RotAroundAndMove, Craters and
		/// MultipleShot, and CallAction handles Explosion, Craters and Shot; any other value does
		/// nothing in the method that reads it.
		/// </summary>
		public enum effectType
		{
				None,
				RotAround,
				RotAroundAndMove,
				Explosion,
				Craters,
				OnlyActive,
				ActiveAndUnparent,
				Shot,
				MultipleShot,
				ExplosinAndCrates
		};

		public Transform centerRotate;
	
		public GameObject	Particle1;
		public GameObject[] ExtraParticles1;
		public GameObject	Particle2;
		public GameObject[] ExtraParticles2;
		
		Transform		partRotAndMove;
		Transform		partRotAround;

		bool 		canRotAround;
		bool 		canRotAndMove;

		public Transform target;
		public effectType 		Effect1;
		public effectType 		Effect2;

		/// <summary>
		/// Seconds between the five MultipleShot copies, so the default 0.2 spreads them over one
		/// second.
		/// </summary>
		public float intervalTimeShot = 0.2f;

		// Use this for initialization
		IEnumerator Start ()
		{
				// Each check is a separate if, but an enum holds one value, so at most one branch
				// runs.
				if (Effect1 == effectType.OnlyActive) {
						Particle1.SetActive (true);
				}
		
				if (Effect1 == effectType.ActiveAndUnparent) {
						Particle1.SetActive (true);
						Particle1.transform.parent = null;
				}
		
				if (Effect1 == effectType.RotAround) {
						Particle1.SetActive (true);
						partRotAround = Particle1.transform;
						canRotAround = true;
				}
		
				if (Effect1 == effectType.RotAroundAndMove) {
						Particle1.SetActive (true);
						partRotAndMove = Particle1.transform;
						canRotAndMove = true;
				
						// This loop never exits, so the coroutine runs until the object is
						// disabled or destroyed. Each one-second wait matches the one-second move
						// it follows, so the particle goes out to z = 3, then back to 0, then
						// repeats.
						while (true) {
								StartCoroutine (SmoothMoveZAxis (0.0f, 3.0f, 1, partRotAndMove));
								yield return new WaitForSeconds (1);
								StartCoroutine (SmoothMoveZAxis (3.0f, 0.0f, 1, partRotAndMove));
								yield return new WaitForSeconds (1);
						}
				}
		
				if (Effect1 == effectType.Craters) {
				
						Particle1.SetActive (true);
						Particle1.transform.parent = null;
			
						// Extras appear one every 0.2 seconds; with five extras the last one shows
						// 0.8 seconds after the first.
						for (int i = 0; i < ExtraParticles1.Length; i++) {
								ExtraParticles1 [i].SetActive (true);
								yield return new WaitForSeconds (0.2f);
						}
			
				}
		
				if (Effect1 == effectType.MultipleShot) {

						for (int i = 0; i < 5; i++) {
								// The copy is parented to Particle1's parent only long enough to
								// copy its local scale. Unparenting keeps the world transform, so
								// the free copy ends at the same world size as Particle1.
								GameObject go = Instantiate (Particle1, Particle1.transform.position, Particle1.transform.rotation) as GameObject;
								go.SetActive (true);
								go.transform.parent = Particle1.transform.parent;
								go.transform.localScale = Particle1.transform.localScale;
								go.transform.parent = null;
								// Aligning with this object means the relative forward impulse
								// below fires along this object's forward axis. Particle1 must
								// carry a Rigidbody.
								go.transform.rotation = transform.rotation;

								go.GetComponent<Rigidbody> ().isKinematic = false;
								go.GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * 50, ForceMode.Impulse);
								yield return new WaitForSeconds (intervalTimeShot);
						}
				}
		
		}
	
		public void CallAction ()
		{
		
				// Unparenting lets the effect stay in the world after CallDestroy removes this
				// object.
				if (Effect2 == effectType.Explosion) {
						Particle2.SetActive (true);
						Particle2.transform.parent = null;

				}
		
				if (Effect2 == effectType.Craters) {
						Particle2.SetActive (true);
						Particle2.transform.parent = null;
			
						for (int i = 0; i < ExtraParticles2.Length; i++) {
								ExtraParticles2 [i].SetActive (true);
						}
				}

				if (Effect2 == effectType.Shot) {
						Particle2.SetActive (true);
						Particle2.transform.parent = null;		
						// Shot needs target set and a Rigidbody on Particle2; the impulse goes
						// along target's forward direction.
						Particle2.transform.rotation = target.rotation;

						Particle2.GetComponent<Rigidbody> ().isKinematic = false;
						Particle2.GetComponent<Rigidbody> ().AddRelativeForce (Vector3.forward * 50, ForceMode.Impulse);
				}
		}

		void Update ()
		{
		

				if (canRotAndMove) {
						// The spin runs at 720 degrees per second about this object's forward axis
						// through centerRotate; at 60 frames per second that is 12 degrees per
						// frame.
						partRotAndMove.RotateAround (centerRotate.position, transform.forward, Time.deltaTime * 720f);

			
				}

				if (canRotAround) {
						partRotAround.RotateAround (centerRotate.position, transform.forward, Time.deltaTime * 720f);
				}
		}

		public void CallDestroy ()
		{
				Destroy (gameObject);
		}

		/// <summary>
		/// Eases localPosition from startpos to endpos over the given seconds. Mathf.SmoothStep
		/// clamps t, so the last frame, where t passes 1, lands exactly on endpos. With seconds 0,
		/// t becomes infinity and the move finishes in one frame.
		/// </summary>
		IEnumerator SmoothMove (Vector3 startpos, Vector3 endpos, float seconds, Transform obj)
		{
				float t = 0.0F;
		
				while (t <= 1.0) {
						t += Time.deltaTime / seconds;
						obj.localPosition = Vector3.Lerp (startpos, endpos, Mathf.SmoothStep (0.0F, 1.0F, t));
						yield return 0;
				}
		}

		IEnumerator SmoothMoveZAxis (float startpos, float endpos, float seconds, Transform obj)
		{
				float t = 0.0F;
		
				while (t <= 1.0) {
						t += Time.deltaTime / seconds;
						// Only z is interpolated; x and y are read again each frame, so the
						// rotation that Update applies is not overwritten.
						float z = Mathf.Lerp (startpos, endpos, Mathf.SmoothStep (0.0F, 1.0F, t));
			
						obj.localPosition = new Vector3 (obj.localPosition.x, obj.localPosition.y, z);
						yield return 0;
				}
		}
}
