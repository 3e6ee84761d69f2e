/*
 * Character picker published as the SP singleton. characters and selected are parallel arrays
 * sharing one index, and slot 0 acts as an empty choice that is never hidden and keeps the next
 * button off. Select swaps the shown character and its marker. HideSelect and ShowSelect slide the
 * roster out or in over one second, keeping the choice in indexTemp. SaveOpt writes the current
 * index to PlayerPrefs under SelectedChar.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class selectPlayer : MonoBehaviour {
	
	public static selectPlayer SP;
	public GameObject[] characters;
	private int index;
	private int indexTemp;
	
	public GameObject btnNext;
	public GameObject backSel;
	public Image backPanel;
	public RectTransform roster;
	public RectTransform rosterOut;
	public RectTransform rosterIn;
	public GameObject panel;
	public string textPanel1;
	public string textPanel2;
	public Text panelTxt;
	public Text nameC;
	public string[] names;
	public GameObject[] selected;
	
	void Awake() {
		SP = this;
	}

	void Start () {
		panelTxt.text = textPanel2;
		index = 0;
		// Starts with slot 1, the first real character, shown.
		Select(1);
	}
    
	public void Select(int ind) {
		if(ind == 0) {
			if(index != 0) {
				characters[index].SetActive(false);
				selected[index].SetActive(false);
			}
			btnNext.SetActive(false);
		}
		else {
			btnNext.SetActive(true);
			// The previous slot is hidden first, so at most one character and one marker are
			// active at a time.
			if(index != 0) {
				characters[index].SetActive(false);
				selected[index].SetActive(false);
			}
			characters[ind].SetActive(true);
			selected[ind].SetActive(true);
			if(ind != 0) {
				nameC.text = names[ind];
			}
		}
		index = ind;
	}

	public void WrapperHideSelect() {
		StartCoroutine(HideSelect());
	}
	
	IEnumerator HideSelect () {
		indexTemp = index;
		characters[index].SetActive(false);
		btnNext.SetActive(true);
		backSel.SetActive(true);
		StartCoroutine(SmoothFade(1, 0, 1, backPanel));
		StartCoroutine(SmoothMove(roster.localPosition, rosterOut.localPosition, 1, roster));
		yield return new WaitForSeconds(1);
		panel.SetActive(false);
		panelTxt.text = textPanel1;
		// index stays 0 while the roster is out, so DesActive and SaveOpt touch no character then,
		// and SaveOpt stores 0. ShowSelect restores index from indexTemp.
		index = 0;
	}
	
	public void WrapperShowSelect() {
		StartCoroutine(ShowSelect());
	}

	IEnumerator ShowSelect () {
		index = indexTemp;
		btnNext.SetActive(false);
		panel.SetActive(true);
		StartCoroutine(SmoothFade(0, 1, 1, backPanel));
		StartCoroutine(SmoothMove(roster.localPosition, rosterIn.localPosition, 1, roster));
		yield return new WaitForSeconds(1);
		backSel.SetActive(false);
		panelTxt.text = textPanel1;
		characters[index].SetActive(true);
	}

	public void DesActive() {
		if(index != 0) {
			characters[index].SetActive(false);
		}
	}

	IEnumerator SmoothMove(Vector3 startpos, Vector3 endpos, float seconds, RectTransform rt) {
		float t = 0;
		while (t <= 1.0) {
			t += Time.deltaTime / seconds;
			rt.localPosition = Vector3.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1, t));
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
	
	public void SaveOpt() {
		if(index != 0) {
			characters[index].SetActive(false);
		}
		PlayerPrefs.SetInt("SelectedChar", index);
	}
}
