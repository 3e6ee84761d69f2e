/*
 * Trigger that calls WrapperWaitReset on the player or AI controller under the car that
 * colliderController links to an entering collider.
 */
using UnityEngine;

public class spikesTrap : MonoBehaviour {

	private Car_Controller C_C;

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "PlayCol") {
			ResetPlay(col);
		}
		
		if (col.tag == "OppCol")
		{
			ResetAI(col);
		}
	}
	
	void ResetPlay(Collider col)
	{
		col.GetComponent<colliderController> ().CC.GetComponentInChildren<CarControllerPlayer> ().WrapperWaitReset();
	}
	
	void ResetAI(Collider col)
	{
		col.GetComponent<colliderController>().CC.GetComponentInChildren<CarAIController>().WrapperWaitReset();
	}
}
