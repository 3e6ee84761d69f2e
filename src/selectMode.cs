/*
 * Final step before a race. SetMode reads the Level number stored by the track screen, calls
 * addCount.AC.WrapperSendPlayed, saves the chosen GameMode in PlayerPrefs and loads the matching
 * race scene through loading.L. Back loads Garage instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class selectMode : MonoBehaviour {
	
	public Image fade;
	public AudioSource Sbot;

	public void WrapperSetMode (string mode) {
		StartCoroutine(SetMode(mode));
	}
	
	IEnumerator SetMode (string mode) {
		string lvl = PlayerPrefs.GetString("Level");
		addCount.AC.WrapperSendPlayed();
		PlayerPrefs.SetString("GameMode", mode);
		string lvlN = string.Empty;
		// Levels "1" to "7" map to CarRaceA through CarRaceG; any other value leaves lvlN unset.
		if(lvl == "1") {
			 lvlN = "CarRaceA";
		}
		else if(lvl == "2") {
			 lvlN = "CarRaceB";
		}
		else if(lvl == "3") {
			 lvlN = "CarRaceC";
		}
		else if(lvl == "4") {
			 lvlN = "CarRaceD";
		}
		else if(lvl == "5") {
			 lvlN = "CarRaceE";
		}
		else if(lvl == "6") {
			 lvlN = "CarRaceF";
		}
		else if(lvl == "7") {
			 lvlN = "CarRaceG";
		}
		loading.L.WrapperLoad(lvlN);
		yield return 0;
	}
	
	public void WrapperBack () {
		StartCoroutine(Back());
	}
	
	IEnumerator Back () {
		loading.L.WrapperLoad("Garage");
		yield return 0;
	}
	
	IEnumerator SmoothFade(float startpos, float endpos, float seconds, Image img) {
		float t = 0;
		while (t <= 1.0) {
			t += Time.deltaTime / seconds;
			Color temp = img.color;
			temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1, t));
			img.color = temp;
			yield return 0;
		}
	}
	
	public void playbot() {
		Sbot.Play();
	}
}
