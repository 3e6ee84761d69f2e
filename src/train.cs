/*
 * When something tagged OppCol enters this trigger, the car that owns it loses control for two
 * seconds and receives an impulse. Collisions between it and this car's own collider are ignored
 * during that time.
 */
using UnityEngine;
using System.Collections;

public class train : MonoBehaviour
{

	
		void OnTriggerEnter (Collider Coll)
		{
				if (Coll.tag == "OppCol") {
						print ("Hit");
						StartCoroutine (TrainHit (Coll.gameObject,false));
				}
		}
	
		/// <summary>
		/// OnTriggerEnter always passes p as false, so the damage flag is only set by other
		/// callers.
		/// </summary>
		IEnumerator TrainHit (GameObject	c,bool p)
		{
				var C_C = c.GetComponent<colliderController> ().CC;
				if (p) {
						C_C.GetComponentInChildren<CarControllerPlayer> ().isInDamage = true;
				}
				C_C.controllable = false;
				var heading = transform.position - C_C.transform.position;
				var dist = heading.magnitude;
				// For a heading of (3,0,4), dist is 5 and dir is (0.6,0,0.8). After y is set to
				// 0.5, the impulse is (6000,5000,8000), which points toward this object and
				// upward. A distance of zero would give NaN.
				var dir = heading / dist; // This is now the normalized direction.
				dir.y = 0.5f;
				print (dir);
	
				// The ignore is switched off again after the two-second wait, together with
				// restoring control.
				Physics.IgnoreCollision (c.GetComponent<Collider> (), GetComponentInParent<Car_Controller> ().GetComponentInChildren<colliderController> ().GetComponent<Collider> (), true);
				C_C.gameObject.GetComponent <Rigidbody> ().AddForce (dir * 10000, ForceMode.Impulse);
				yield return new WaitForSeconds (2f);
				Physics.IgnoreCollision (c.GetComponent<Collider> (), GetComponentInParent<Car_Controller> ().GetComponentInChildren<colliderController> ().GetComponent<Collider> (), false);
				if (p) {
						C_C.GetComponentInChildren<CarControllerPlayer> ().isInDamage = false;
				}
				C_C.controllable = true;
		}
}
