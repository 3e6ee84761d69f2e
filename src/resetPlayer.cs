/*
 * Trigger that returns any player or opponent collider entering it to the track at its racer's
 * last passed node.
 */
using UnityEngine;

public class resetPlayer : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "PlayCol") {
			MakeReset (other.gameObject);
		}
		
		if (other.tag == "OppCol") {
			MakeReset (other.gameObject);
		}
	}
	
	void MakeReset(GameObject c)
	{
		Car_Controller cC = c.GetComponent<colliderController> ().CC;
		Statistics s = c.GetComponent<colliderController> ().S;
		
		RaceManager.instance.RespawnRacer (cC.transform, s.lastPassedNode, 0);
	}
}
