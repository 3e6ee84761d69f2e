using UnityEngine;
using System.Collections;

/// <summary>
/// The canon anchor (the car's Bulletpos): shows the held canon, as IceCube shows the held ray or ice.
/// </summary>
public class canonPref : MonoBehaviour {
	public Transform prefabCanon;

	public void InsCanon(){
		weapUpgController.WUC.actualPref = InsCanonT ().gameObject;
	}

	public Transform InsCanonT(){
		Transform canon = Instantiate (prefabCanon, transform.position, transform.rotation) as Transform;
		canon.parent = transform.parent;
		canon.localScale = transform.localScale;
		return canon;
	}
}
