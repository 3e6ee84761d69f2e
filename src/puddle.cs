using UnityEngine;
using System.Collections;

/// <summary>
/// The oil puddle left on the road: the wheels of a car that crosses it draw the puddle's trail (AIWheel.hitPuddle).
/// </summary>
public class puddle : MonoBehaviour {
	public Car_Controller C_C;
	public Material trail;

	void OnTriggerEnter (Collider Col) {
		if (Col.tag == "PlayCol" || Col.tag == "OppCol") {
			foreach (AIWheel wheel in Col.GetComponent<colliderController> ().CC.GetComponentsInChildren<AIWheel> ())
				wheel.hitPuddle (trail);
		}
	}
}
