/*
 * Animates UI elements on looping timers. After a 3-second delay the cloud slides from cloudStart
 * to cloudEnd over 60 seconds, then repeats every 70 seconds, snapping back to the start each
 * time. Every 20 seconds a clone of textMove slides from textStartPos to textEndPos over 30
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class moveCloud : MonoBehaviour {
	public RectTransform cloud;
	public RectTransform cloudStart;
	public RectTransform cloudEnd;
	public GameObject textMove;
	public RectTransform textStartPos;
	public RectTransform textEndPos;
	
	void Start ()
	{
		if(cloud)
		{
			StartCoroutine(Move());
		}
		if(textMove)
		{
			StartCoroutine(SlideText());
		}
	}

	IEnumerator SlideText ()
	{
		yield return 0;
		while(true)
		{
			GameObject go = Instantiate(textMove, transform.position, transform.rotation) as GameObject;
			go.transform.parent = textMove.transform.parent;
			go.transform.localScale = textMove.transform.localScale;
			go.SetActive(true);
			StartCoroutine(SmoothMove(textStartPos.localPosition, textEndPos.localPosition, 30, go.GetComponent<RectTransform>()));
			// Each clone is destroyed after 30 seconds, so with a new clone every 20 seconds at
			// most two exist at once.
			StartCoroutine(WaitDestroy(go));
			yield return new WaitForSeconds(20f);
		}
	}

	IEnumerator WaitDestroy (GameObject go)
	{
		yield return new WaitForSeconds(30f);
		Destroy(go);
	}

	private IEnumerator Move ()
	{
		yield return new WaitForSeconds(3f);
		while(true)
		{
			StartCoroutine(SmoothMove(cloudStart.localPosition, cloudEnd.localPosition, 60, cloud));
			yield return new WaitForSeconds(60+10);
		}
	}

	public IEnumerator SmoothMove (Vector3 startpos, Vector3 endpos, float seconds, RectTransform rt)
	{
		float t = 0.0f;
		// SmoothStep clamps t, so the final frame puts rt exactly on endpos even when t passes 1.
		while (t <= 1.0) {
			t += Time.deltaTime/seconds;
			rt.localPosition = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
			yield return 0;
		}
	}
}
