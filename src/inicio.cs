/*
 * Plays a timed splash sequence: a full-screen fade image reveals the tosty logo, covers it,
 * reveals canu, covers it again and then loads epica_menu_UI. Each fade runs as its own coroutine
 * next to a wait of at least the same length, so fades never overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class inicio : MonoBehaviour {
	public Image tosty;
	public Image canu;
	public Image fade;
	
	void Start ()
	{
		StartCoroutine(PlayLogos());
	}

	private IEnumerator PlayLogos ()
	{
		fade.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(1f, 0f, 1f, fade));

		tosty.gameObject.SetActive(true);
		yield return new WaitForSeconds(3f);

		StartCoroutine(SmoothFade(0f, 1f, 0.5f, fade));
		yield return new WaitForSeconds(0.5f);
		tosty.gameObject.SetActive(false);

		canu.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(1f, 0f, 0.5f, fade));
		yield return new WaitForSeconds(2.5f);

		StartCoroutine(SmoothFade(0f, 1f, 1f, fade));
		yield return new WaitForSeconds(1f);

		SceneManager.LoadScene("epica_menu_UI");
	}
	
	/// <summary>
	/// Because t passes 1 before the loop ends and SmoothStep clamps it, the last frame sets alpha
	/// to exactly endpos.
	/// </summary>
	private IEnumerator SmoothFade (float startpos, float endpos, float seconds, Image img)
	{
		float t = 0f;
		while (t <= 1f) 	{
			t += Time.deltaTime/seconds;
			Color temp = img.color;
			temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
			img.color = temp;
			yield return 0;
		}
	}
}
