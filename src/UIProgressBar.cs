/*
 * Loadingchap starts a coroutine that loads the named scene asynchronously and copies its progress
 * into fill's amount each frame until done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class UIProgressBar : MonoBehaviour {
	public Image fill;

	public void Loadingchap(string scene){
		StartCoroutine(Load(scene));
	}

	IEnumerator Load(string scene){
		AsyncOperation asyncO = SceneManager.LoadSceneAsync(scene);
		while(!asyncO.isDone){
			fill.fillAmount = asyncO.progress;
			yield return 0;
		}
	}
}
