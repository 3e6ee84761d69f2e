using UnityEngine;
using System.Collections;

/// <summary>
/// Spins the hit car one full turn around its up axis in a second.
/// </summary>
public class damageRot : MonoBehaviour {
	public void WrapperPlayRot(){
		StartCoroutine (PlayRot ());
	}

	IEnumerator PlayRot(){
		float turned = 0;
		while (turned < 360) {
			float step = Mathf.Min (360 * Time.deltaTime, 360 - turned);
			transform.Rotate (Vector3.up, step, Space.Self);
			turned += step;
			yield return null;
		}
	}
}
