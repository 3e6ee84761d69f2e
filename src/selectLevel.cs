/*
 * Builds the track-selection screen. Start loads each track's per-difficulty medal from
 * PlayerPrefs into its Level record, then locks or unlocks each track based on medals earned on
 * earlier tracks. Update scrolls panelMove with a horizontal drag. Tapping a locked track shows
 * its conditions text. Tapping an open track shows the difficulty panel, whose medium and hard
 * buttons depend on that track's medals. Picking a difficulty stores Level and Difficulty in
 * PlayerPrefs and loads the next scene through loading.L.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Per-track record. The bronze, silver and gold flags and their Lvl fields hold the Easy, Medium
/// and Hard results, with tier 1, 2 or 3 for a Bronze, Silver or Gold medal. The need fields are
/// the unlock thresholds that Start compares against.
/// </summary>
[System.Serializable]
public class Level {
	public bool isBlock;
	public bool bronze;
	public bool silver;
	public bool gold;
	public int bronzeLvl;
	public int silverLvl;
	public int goldLvl;
	public Button trackBtn;
	public Image block;
	public Image bronzeImg;
	public Image silverImg;
	public Image goldImg;
	public int needNormal;
	public int needGold;
	public int lvlNeedOne;
	public int totalNeedOne;
	public string conditions;
}

public class selectLevel : MonoBehaviour {

	public Level[] tracks;
	public AudioSource Sbot;
	
	public Sprite bronzeMedal;
	public Sprite silverMedal;
	public Sprite goldMedal;
	
	public Image fade;

	public RectTransform panelMove;
	private Vector3 mousePos;
    private float lastMouseX;

	public CanvasGroup msgBlock;
	public Text msgTxt;

	public CanvasGroup selDifficulty;
	public Button easyBtn;
	public Button mediumBtn;
	public Button hardBtn;
	public Text easyTxt;
	public Text mediumTxt;
	public Text hardTxt;
	private int selectedLvl;

	void Start () {
		for(int i = 0; i < tracks.Length; i++) {
			print(i + 1);
			// Keys are 1-based, so track index 0 reads M_Easy1. A value that matches no branch
			// leaves the record and its image as set in the inspector.
			string easyL = PlayerPrefs.GetString("M_Easy" + (i + 1));
			string mediumL = PlayerPrefs.GetString("M_Medium" + (i + 1));
			string hardL = PlayerPrefs.GetString("M_Hard" + (i + 1));

			if(easyL == "Bronze") {
				tracks[i].bronzeLvl = 1;
				tracks[i].bronze = true;
				tracks[i].bronzeImg.sprite = bronzeMedal;
				tracks[i].bronzeImg.color = Color.white;
			}
			else if(easyL == "Silver") {
				tracks[i].bronzeLvl = 2;
				tracks[i].bronze = true;
				tracks[i].bronzeImg.sprite = silverMedal;
				tracks[i].bronzeImg.color = Color.white;
			}
			else if(easyL == "Gold") {
				tracks[i].bronzeLvl = 3;
				tracks[i].bronze = true;
				tracks[i].bronzeImg.sprite = goldMedal;
				tracks[i].bronzeImg.color = Color.white;
			}

			if(mediumL == "Bronze") {
				tracks[i].silverLvl = 1;
				tracks[i].silver = true;
				tracks[i].silverImg.sprite = bronzeMedal;
				tracks[i].silverImg.color = Color.white;
			}
			else if(mediumL == "Silver") {
				tracks[i].silverLvl = 2;
				tracks[i].silver = true;
				tracks[i].silverImg.sprite = silverMedal;
				tracks[i].silverImg.color = Color.white;
			}
			else if(mediumL == "Gold") {
				tracks[i].silverLvl = 3;
				tracks[i].silver = true;
				tracks[i].silverImg.sprite = goldMedal;
				tracks[i].silverImg.color = Color.white;
			}

			if(hardL == "Bronze") {
				tracks[i].goldLvl = 1;
				tracks[i].gold = true;
				tracks[i].goldImg.sprite = bronzeMedal;
				tracks[i].goldImg.color = Color.white;
			}
			else if(hardL == "Silver") {
				tracks[i].goldLvl = 2;
				tracks[i].gold = true;
				tracks[i].goldImg.sprite = silverMedal;
				tracks[i].goldImg.color = Color.white;
			}
			else if(hardL == "Gold") {
				tracks[i].goldLvl = 3;
				tracks[i].gold = true;
				tracks[i].goldImg.sprite = goldMedal;
				tracks[i].goldImg.color = Color.white;
			}
		}
		// Runs after the first loop because CheckMedals and CheckMedalLvl read the flags and tiers
		// that loop sets.
		for(int i = 0; i < tracks.Length; i++) {
			int n = (int)CheckMedals(i).x;
			int g = (int)CheckMedals(i).y;
			int l = CheckMedalLvl(tracks[i].lvlNeedOne);

			// All three thresholds must hold. For example, with needNormal 3 and needGold 1,
			// earlier tracks holding Easy Gold, Medium Silver and Easy Bronze give n = 3 and g =
			// 1, so the track opens if the lvlNeedOne check also passes.
			if(n >= tracks[i].needNormal && g >= tracks[i].needGold && l >= tracks[i].totalNeedOne) {
				tracks[i].isBlock = false;
				tracks[i].block.gameObject.SetActive(false);
				tracks[i].bronzeImg.gameObject.SetActive(true);
				tracks[i].silverImg.gameObject.SetActive(true);
				tracks[i].goldImg.gameObject.SetActive(true);
			}
			else {
				tracks[i].isBlock = true;
				tracks[i].block.gameObject.SetActive(true);
				tracks[i].bronzeImg.gameObject.SetActive(false);
				tracks[i].silverImg.gameObject.SetActive(false);
				tracks[i].goldImg.gameObject.SetActive(false);
			}
		}
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)) {
			mousePos = Input.mousePosition;
            // Pointer x is stored as a 0–1 fraction of screen width, so drag distance does not
            // depend on resolution.
            lastMouseX = Mathf.Clamp(mousePos.x / Screen.width, 0f, 1f);
        }
        else if(Input.GetMouseButton(0)) {
			float pos = Mathf.Clamp(Input.mousePosition.x / Screen.width, 0f, 1f);
            // Per-frame drag delta, scaled so that a full-width swipe equals 1000 local units. For
            // example, moving from 0.40 to 0.43 gives n = -30, which shifts the panel right by 30.
            float n = (lastMouseX - pos) * 1000;
			// Steps of 5 units or less are ignored. The panel moves right only while x < 533 and
			// left only while x > -533, and the bound is checked before the step is applied.
			if((n < -5 && panelMove.localPosition.x < 533) || (n > 5 && panelMove.localPosition.x > -533)) {
            	Vector3 toMove = new Vector3(panelMove.localPosition.x - n, panelMove.localPosition.y, panelMove.localPosition.z);
				panelMove.localPosition = toMove;
			}
            // Updated on every held frame, so the next n measures movement since the last frame
            // rather than since the press.
            mousePos = Input.mousePosition;
            lastMouseX = Mathf.Clamp(mousePos.x / Screen.width, 0f, 1f);
		}
		else if(Input.GetMouseButtonUp(0)) {
		}
	}
	
	public void WrapperSetLvl (int lvl) {
		if(!tracks[lvl].isBlock) {
			selectedLvl = lvl;
			// Medium needs an Easy medal and hard needs a Medium medal; a disabled choice gets its
			// label at half alpha. Flag combinations not listed leave the buttons as they were
			// last set.
			if(!tracks[lvl].bronze && !tracks[lvl].silver && !tracks[lvl].gold) {
				mediumBtn.interactable = false;
				hardBtn.interactable = false;
				Color cm = mediumTxt.color;
				cm.a = 0.5f;
				mediumTxt.color = cm;
				Color ch = hardTxt.color;
				ch.a = 0.5f;
				hardTxt.color = ch;
			}
			else if(tracks[lvl].bronze && !tracks[lvl].silver && !tracks[lvl].gold) {
				mediumBtn.interactable = true;
				hardBtn.interactable = false;
				Color cm = mediumTxt.color;
				cm.a = 1;
				mediumTxt.color = cm;
				Color ch = hardTxt.color;
				ch.a = 0.5f;
				hardTxt.color = ch;
			}
			else if(tracks[lvl].bronze && tracks[lvl].silver && !tracks[lvl].gold) {
				mediumBtn.interactable = true;
				hardBtn.interactable = true;
				Color cm = mediumTxt.color;
				cm.a = 1;
				mediumTxt.color = cm;
				Color ch = hardTxt.color;
				ch.a = 1;
				hardTxt.color = ch;
			}
			else if(tracks[lvl].bronze && tracks[lvl].silver && tracks[lvl].gold) {
				mediumBtn.interactable = true;
				hardBtn.interactable = true;
				Color cm = mediumTxt.color;
				cm.a = 1;
				mediumTxt.color = cm;
				Color ch = hardTxt.color;
				ch.a = 1;
				hardTxt.color = ch;
			}
			WrapperShowSelDif(true);
		}
		else {
			msgTxt.text = tracks[lvl].conditions;
			WrapperShowBlock(true);
		}
	}
	
	public void WrapperSetDif (int dif) {
		StartCoroutine(SetLvl(dif));
	}
	
	IEnumerator SetLvl (int dif) {
		string difficulty = string.Empty;
		// Applies the same medal gating as WrapperSetLvl, so a difficulty is named only when its
		// button could have been enabled.
		if(dif == 0) {
			difficulty = "easy";
		}
		else if(tracks[selectedLvl].bronze && dif == 1) {
			difficulty = "medium";
		}
		else if(tracks[selectedLvl].bronze && tracks[selectedLvl].silver && dif == 2) {
			difficulty = "hard";
		}
		else if(tracks[selectedLvl].bronze && tracks[selectedLvl].silver && tracks[selectedLvl].gold && dif == 2) {
			difficulty = "hard";
		}
		// Stored 1-based as a string; selectMode maps "1" to "7" onto race scenes.
		PlayerPrefs.SetString("Level", (selectedLvl + 1).ToString());
		PlayerPrefs.SetString("Difficulty", difficulty);
		loading.L.WrapperLoad("AvatarCS");
		yield return 0;
	}
	
	/// <summary>
	/// Counts medals on tracks 0 to toLvl-1 only. x counts every Easy, Medium or Hard entry with a
	/// tier from 1 to 3, and y counts those with tier 3. For example, one earlier track with Easy
	/// Gold and Medium Silver gives (2, 1). toLvl 0 gives (0, 0), so the first track opens only
	/// when its thresholds are 0. The Vector2 is widened to a Vector3 with z = 0.
	/// </summary>
	Vector3 CheckMedals (int toLvl) {
		int normal = 0;
		int gold = 0;
		for(int i = 0; i < toLvl; i++) {
			if(tracks[i].bronze) {
				if(tracks[i].bronzeLvl == 1 || tracks[i].bronzeLvl == 2 || tracks[i].bronzeLvl == 3) {
					normal++;
				}
				if(tracks[i].bronzeLvl == 3) {
					gold++;
				}
			}
			if(tracks[i].silver) {
				if(tracks[i].silverLvl == 1 || tracks[i].silverLvl == 2 || tracks[i].silverLvl == 3) {
					normal++;
				}
				if(tracks[i].silverLvl == 3) {
					gold++;
				}
			}
			if(tracks[i].gold) {
				if(tracks[i].goldLvl == 1 || tracks[i].goldLvl == 2 || tracks[i].goldLvl == 3) {
					normal++;
				}
				if(tracks[i].goldLvl == 3) {
					gold++;
				}
			}
		}
		return new Vector2(normal, gold);
	}
	
	/// <summary>
	/// lvl is a 1-based track number. Returns how many of that track's three difficulties hold a
	/// medal (0 to 3), or 0 when lvl is 0 or less.
	/// </summary>
	int CheckMedalLvl (int lvl) {
		int total = 0;
		if(lvl > 0) {
			if(tracks[lvl - 1].bronze) {
				total = total + 1;
			}
			if(tracks[lvl - 1].silver) {
				total = total + 1;
			}
			if(tracks[lvl - 1].gold) {
				total = total + 1;
			}
			return total;
		}
		else {
			return 0;
		}
	}
	
	public void WrapperShowBlock (bool s) {
		StartCoroutine(ShowBlock(s));
	}

	IEnumerator ShowBlock (bool s) {
		if(s) {
			// The panel is activated before it fades in and deactivated only after it fades out,
			// so both fades are visible.
			msgBlock.gameObject.SetActive(true);
			StartCoroutine(SmoothFadeCG(0, 1, 0.5f, msgBlock));
			yield return new WaitForSeconds(0.5f);
		}
		else {
			StartCoroutine(SmoothFadeCG(1, 0, 0.5f, msgBlock));
			yield return new WaitForSeconds(0.5f);
			msgBlock.gameObject.SetActive(false);
		}
	}
	
	public void WrapperBack () {
		StartCoroutine(Back());
	}
	
	IEnumerator Back () {
		loading.L.WrapperLoad("epica_menu_UI");
		yield return 0;
	}

	public void WrapperShowSelDif (bool s) {
		StartCoroutine(ShowSelDif(s));
	}
	
	/// <summary>
	/// Uses the same show-then-fade and fade-then-hide order as ShowBlock, on the difficulty panel.
	/// </summary>
	IEnumerator ShowSelDif (bool s) {
		if(s) {
			selDifficulty.gameObject.SetActive(true);
			StartCoroutine(SmoothFadeCG(0, 1, 0.5f, selDifficulty));
			yield return new WaitForSeconds(0.5f);
		}
		else {
			StartCoroutine(SmoothFadeCG(1, 0, 0.5f, selDifficulty));
			yield return new WaitForSeconds(0.5f);
			selDifficulty.gameObject.SetActive(false);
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
	
	IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg) {
		float t = 0;
		while (t <= 1.0) {
			t += Time.deltaTime / seconds;
			cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1, t));
			yield return 0;
		}
	}
	
	public void Playbot() {
		Sbot.Play();
	}
}
