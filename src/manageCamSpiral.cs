/*
 * This trigger writes enterSpiral into the isInSpiral flag on S and on the car controller found
 * under CC. It picks the player or AI controller by the collider's tag.
 */
using UnityEngine;

public class manageCamSpiral : MonoBehaviour {
	public bool enterSpiral;

	void OnTriggerEnter (Collider other)
	{
		if(other.tag == "PlayCol")
		{
			DontResetP(other.gameObject);
		}
		if(other.tag == "OppCol")
		{
			DontResetO(other.gameObject);
		}
	}

	void DontResetP (GameObject col)
	{
		col.GetComponent<colliderController>().S.isInSpiral = enterSpiral;
		col.GetComponent<colliderController>().CC.GetComponentInChildren<CarControllerPlayer>().isInSpiral = enterSpiral;
	}
	
	void DontResetO (GameObject col)
	{
		col.GetComponent<colliderController>().S.isInSpiral = enterSpiral;
		col.GetComponent<colliderController>().CC.GetComponentInChildren<CarAIController>().isInSpiral = enterSpiral;
	}
}
