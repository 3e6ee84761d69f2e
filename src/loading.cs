/*
 * Runs scene transitions through the static L instance set in Awake. WrapperLoad starts a
 * coroutine that fades the screen to black, turns on the loading panel behind the fade, and fades
 * back in. It then loads the named scene asynchronously while the slider shows progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour {
	public static loading L;
	public Image fade;
	public CanvasGroup panelcg;
	public Slider bar;

	void Awake ()
	{
		L = this;
	}

	public void WrapperLoad (string lvl)
	{
		StartCoroutine(Load(lvl));
	}
	
	private IEnumerator Load (string lvl)
	{
		fade.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(0f, 1f, 0.25f, fade));
		yield return new WaitForSeconds(0.25f);
		panelcg.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(1f, 0f, 0.25f, fade));
		
		yield return new WaitForSeconds(0.25f);
		// The Unity bool check skips this when addCount.AC is null or destroyed; otherwise loading
		// waits one frame at a time while it reports sending.
		if(addCount.AC) { while(addCount.AC.sending) { yield return 0; } }
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		AsyncOperation asyncO = SceneManager.LoadSceneAsync(lvl);
		while(!asyncO.isDone) {
			bar.value = asyncO.progress;
			yield return 0;
		}
	}
	
	private IEnumerator SmoothFade (float startpos, float endpos, float seconds, Image img)
	{
		float t = 0f;
		while (t <= 1f) {
			t += Time.deltaTime/seconds;
			Color temp = img.color;
			temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
			img.color = temp;
			yield return 0;
		}
	}

	/// <summary>
	/// Eases a CanvasGroup's alpha, which applies to all its children, with the same SmoothStep
	/// curve as SmoothFade.
	/// </summary>
	public IEnumerator SmoothFadeCG (float startpos, float endpos, float seconds, CanvasGroup cg)
	{
		float t = 0f;
		while (t <= 1f) {
			t += Time.deltaTime/seconds;
			cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
			yield return 0;
		}
	}
}
