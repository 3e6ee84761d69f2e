/*
 * Alternates two Animator idle flags: after a 2 s delay it sets idle1 and then idle2 true for 0.1
 * s each, 10 s apart, and repeats forever.
 */
using UnityEngine;
using System.Collections;

public class playIdles : MonoBehaviour {
	
	private Animator anim;

	void Start () {
		anim = GetComponent<Animator>();
		StartCoroutine(PlayAnim());
	}
	
	IEnumerator PlayAnim() {
		yield return new WaitForSeconds(2);
		while (true) {
			anim.SetBool("idle1", true);
			yield return new WaitForSeconds(0.1f);
			anim.SetBool("idle1", false);
			yield return new WaitForSeconds(10);
			anim.SetBool("idle2", true);
			yield return new WaitForSeconds(0.1f);
			anim.SetBool("idle2", false);
			yield return new WaitForSeconds(10);
		}
	}
}
