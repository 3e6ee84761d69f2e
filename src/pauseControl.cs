/*
 * Runs the in-game pause menu as a singleton reachable through PC, along with the control-mode
 * picker and the restart and quit-to-menu fades. WrapperPause starts Pause, which fades cgPause
 * over half a second and toggles Time.timeScale. The pausing flag blocks overlapping requests, and
 * isInMode makes the pause button close the mode panel opened by ChangeView instead. The chosen
 * mode lives in GMode and in the PlayerPrefs key ControlMode, and the two mode buttons are
 * restyled to mark the active one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class pauseControl : MonoBehaviour {
	
	public static pauseControl PC;

	public CanvasGroup cgPause;
	public Image fade;

	[HideInInspector]
	public bool isPause;
	private bool pausing;

	public GameObject[] btns;
	public GameObject gameMode;

	private string GMode;
	public CanvasGroup gyroBtn;
	public CanvasGroup joyBtn;

	[HideInInspector]
	public bool canPause = true;
	private bool isInMode;

	void Awake () {
		// Set in Awake, so other scripts can already use PC from their Start.
		PC = this;
	}

	void Start () {
		// A stored Giro or Joystick value restores that mode. Any other stored value, or no key at
		// all, falls back to Giro and writes Giro back. The active button gets alpha 1 and scale
		// 1, the other alpha 0.5 and scale 0.75, and the gyro button's x scale stays negative in
		// both states.
		if(PlayerPrefs.HasKey("ControlMode")) {
			
			if(PlayerPrefs.GetString("ControlMode") == "Giro") {
				GMode = "Giro";
				gyroBtn.alpha = 1;
				joyBtn.alpha = 0.5f;
				
				gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
				joyBtn.GetComponent<RectTransform>().localScale = new Vector3(0.75f,0.75f,0.75f);
			}
			
			else if(PlayerPrefs.GetString("ControlMode") == "Joystick") {
				GMode = "Joystick";
				gyroBtn.alpha = 0.5f;
				joyBtn.alpha = 1;
				
				gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-0.75f,0.75f,0.75f);
				joyBtn.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
			}
			else {
				GMode = "Giro";
				gyroBtn.alpha = 1;
				joyBtn.alpha = 0.5f;

				gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
				joyBtn.GetComponent<RectTransform>().localScale = new Vector3(0.75f,0.75f,0.75f);
				PlayerPrefs.SetString("ControlMode", "Giro");
			}
		}
		else {
			PlayerPrefs.SetString("ControlMode", "Giro");
			GMode = "Giro";
			gyroBtn.alpha = 1;
			joyBtn.alpha = 0.5f;
			
			gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
			joyBtn.GetComponent<RectTransform>().localScale = new Vector3(0.75f,0.75f,0.75f);
		}
	}
	
	public void WrapperPause (bool p) {
		if(canPause) {
			if(!isInMode) {
				// Requests that arrive while a Pause coroutine is still fading are dropped, so a
				// pause and an unpause cannot interleave.
				if(!pausing) {
					StartCoroutine(Pause(p));
				}
			}
			else {
				// While the mode panel is open, the pause button only closes it and leaves the
				// pause state as it is.
				ChangeView(false);
			}
		}
	}
	
	IEnumerator Pause (bool p) {
		pausing = true;
		if(p) {
			isPause = true;
			cgPause.gameObject.SetActive(true);
			StartCoroutine(SmoothFadeCG(0, 1, 0.5f, cgPause));
			yield return new WaitForSeconds(0.5f);
			// Time stops only after the fade, because WaitForSeconds and Time.deltaTime both run
			// on scaled time.
			Time.timeScale = 0;
		}
		else {
			// Time resumes before the fade-out, since at timeScale 0 neither the fade nor the wait
			// would advance.
			Time.timeScale = 1;
			StartCoroutine(SmoothFadeCG(1, 0, 0.5f, cgPause));
			yield return new WaitForSeconds(0.5f);
			cgPause.gameObject.SetActive(false);
			isPause = false;
		}
		pausing = false;
	}
	
	public void ChangeView(bool v) {
		if(v) {
			isInMode = true;
			foreach (var item in btns) {
				item.SetActive(false);
			}
			gameMode.SetActive(true);
		}
		else {
			isInMode = false;
			foreach (var item in btns) {
				item.SetActive(true);
			}
			gameMode.SetActive(false);
		}
	}

	public void WrapperReset () {
		StartCoroutine(ResetLvl());
	}

	IEnumerator ResetLvl() {
		weapUpgController.WUC.ResetWeapUp();
		// Reset before fading because the game may be paused, and the fade and the wait need
		// scaled time running.
		Time.timeScale = 1;
		fade.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(0, 1, 0.5f, fade));
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel(Application.loadedLevelName);
	}

	public void WrapperMenu() {
		StartCoroutine(GoMenu());
	}
	
	IEnumerator GoMenu() {
		Time.timeScale = 1;
		fade.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(0, 1, 0.5f, fade));
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("epica_menu_UI");
	}

	public void ChanceGameMode(string m) {
		// A repeat of the current mode, or an unrecognised string, changes nothing.
		if(m == "Joystick" && GMode != "Joystick") {
			GMode = "Joystick";
			PlayerPrefs.SetString("ControlMode", "Joystick");
			gyroBtn.alpha = 0.5f;
			joyBtn.alpha = 1;
			
			gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-0.75f,0.75f,0.75f);
			joyBtn.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
		}
		else if(m == "Giro" && GMode != "Giro") {
			GMode = "Giro";
			PlayerPrefs.SetString("ControlMode", "Giro");
			gyroBtn.alpha = 1;
			joyBtn.alpha = 0.5f;
			
			gyroBtn.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
			joyBtn.GetComponent<RectTransform>().localScale = new Vector3(0.75f,0.75f,0.75f);
		}
	}
	
	IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg) {
		float t = 0;
		// t grows by deltaTime/seconds; at 60 fps with 0.5 s that is about 0.033 per frame, or
		// roughly 30 frames. SmoothStep clamps t, so the final step lands on endpos even when t
		// passes 1.
		while (t <= 1.0) {
			t += Time.deltaTime / seconds;
			cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1, t));
			yield return 0;
		}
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
}
