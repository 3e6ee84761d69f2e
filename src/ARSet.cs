/*
 * Runs the feedback for AR card scans. WrapperSet starts the Set coroutine only when none is
 * running; Set reports the scan, waits for an outside check and shows a message for the scanned
 * car, upgrade or weapon. For an unblocked car it then shows a try-now panel that waits for
 * Continue. WrapperSetLogos fills up to three logo slots and shows progress text. WrapperBack
 * fades to opaque and loads the Garage scene.
 */
using UnityEngine;
using Vuforia;
using System.Collections;
using UnityEngine.UI;

public class ARSet : MonoBehaviour {
    public static ARSet ARS;
    public string[] carNames;
    public string[] upgradeNames;
    public string[] weaponNames;
    public AudioSource BotS;
    public AudioSource AG;
    public AudioSource UG;
    public CanvasGroup winSelected;
    public Text scannedTxt;
    public Image fade;
    [HideInInspector]
    public bool isInSet = false;
    [HideInInspector]
    public bool isChecking = false;
    [HideInInspector]
    public bool isBlock = false;

    public CanvasGroup logoPanel;
    public Text logoTxt;
    public string[] textLogo;

    public CanvasGroup tryNow;
    private bool canContinue = false;
    private bool canTry = false;
    public GameObject panelControlUI;
    /// <summary>
    /// Holds up to three distinct logo indices; 0 marks an empty slot.
    /// </summary>
    private int[] indexLogo = new int[3];

    void Awake() {
        ARS = this;
    }

    void Start () {
        indexLogo = new int[3];
        for (int i = 0; i < indexLogo.Length; i++)
        {
            indexLogo[i] = 0;
        }
    }

	public void WrapperSet(int ind, string type) {
        if (!isInSet) {
            StartCoroutine(Set(ind, type));
        }
    }

	IEnumerator Set(int ind, string type) {
        isInSet = true;
        addCount.AC.WrapperSendScanned();
        while (!isChecking) {
            yield return 0;
        }
        isChecking = false;
        // Captured before isBlock is reset so that a blocked car scan later skips the try-now
        // panel.
        bool wasBlocked = isBlock;
        if (isBlock) {
            scannedTxt.text = "Esta tarjeta esta bloqueada";
            isBlock = false;
        }
        else if (type == "Car") {
            scannedTxt.text = "Escaneaste " + carNames[ind];
        }
        else if (type == "Upgrade")
        {
            UG.Play();
            scannedTxt.text = "Escaneaste " + upgradeNames[ind];
        }
        else if (type == "Weapon")
        {
            AG.Play();
            scannedTxt.text = "Escaneaste " + weaponNames[ind];
        }
        winSelected.gameObject.SetActive(true);
		// The fade runs alongside, so the 2-second wait includes its 0.5 seconds and the panel
		// sits fully shown for about 1.5 seconds.
		StartCoroutine(SmoothFadeCG(0.0f,1.0f,0.5f,winSelected));
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(SmoothFadeCG(1.0f, 0.0f, 0.5f, winSelected));
        yield return new WaitForSeconds(0.5f);
        winSelected.gameObject.SetActive(false);
        if (type == "Car" && !wasBlocked) {
            tryNow.gameObject.SetActive(true);
            StartCoroutine(SmoothFadeCG(0.0f, 1.0f, 0.5f, tryNow));
            yield return new WaitForSeconds(0.5f);
            // Waits each frame for Continue; its argument decides whether panelControlUI opens.
            while (!canContinue) {
                yield return 0;
            }
            canContinue = false;
            StartCoroutine(SmoothFadeCG(1.0f, 0.0f, 0.5f, tryNow));
            yield return new WaitForSeconds(0.5f);
            tryNow.gameObject.SetActive(false);
            if (canTry) {
                canTry = false;
                panelControlUI.SetActive(true);
            }
        }
        isInSet = false;
	}

	public void Continue (bool ct) {
        canContinue = true;
        canTry = ct;
    }

    public void WrapperSetLogos(int ind) {
        StartCoroutine(SetLogos(ind));
    }

    IEnumerator SetLogos(int ind) {
        // Because empty slots hold 0, an ind of 0 always matches and is reported as already
        // scanned.
        bool isThere = false;
        for (int i = 0; i < indexLogo.Length; i++)
        {
            if (indexLogo[i] == ind) {
                isThere = true;
            }
        }
        if (!isThere)
        {
            // total indexes textLogo: the first new logo shows textLogo[2], the second
            // textLogo[1], the third textLogo[0]. Once all slots are full, any new index also
            // gives 0 and clears the statuses again.
            int total = 3;
            if (indexLogo[0] == 0)
            {
                indexLogo[0] = ind;
                total = 2;
            }
            else if (indexLogo[1] == 0)
            {
                indexLogo[1] = ind;
                total = 1;
            }
            else if (indexLogo[2] == 0)
            {
                indexLogo[2] = ind;
                total = 0;
            }
            else
            {
                total = 0;
            }
            if (total == 0)
            {
                ClearTimes();
            }
            logoTxt.text = textLogo[total];
        }
        else {
            logoTxt.text = "Ya escaneaste este logo";
        }
        logoPanel.gameObject.SetActive(true);
        StartCoroutine(SmoothFadeCG(0.0f, 1.0f, 0.5f, logoPanel));
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(SmoothFadeCG(1.0f, 0.0f, 0.5f, logoPanel));
        yield return new WaitForSeconds(0.5f);
        logoPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes an empty string under StatusCar, StatusUpgrade and StatusWeapon plus each index of
    /// the matching name array, e.g. StatusCar0 to StatusCar4 for five car names.
    /// </summary>
    public void ClearTimes() {
        for (int i = 0; i < carNames.Length; i++)
        {
            PlayerPrefs.SetString("StatusCar" + i, "");
        }
        for (int i = 0; i < upgradeNames.Length; i++)
        {
            PlayerPrefs.SetString("StatusUpgrade" + i, "");
        }
        for (int i = 0; i < weaponNames.Length; i++)
        {
            PlayerPrefs.SetString("StatusWeapon" + i, "");
        }
    }

    public void WrapperBack() {
        StartCoroutine(Back());
    }

    IEnumerator Back() {
        fade.gameObject.SetActive(true);
        StartCoroutine(SmoothFade(0.0f, 1.0f, 0.5f, fade));
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("Garage");
    }

    IEnumerator SmoothFade(float startpos, float endpos, float seconds, Image img)
    {
        float t = 0;
        // t grows by deltaTime/seconds each frame, and SmoothStep clamps t past 1, so the last
        // frame lands exactly on endpos; with seconds 0.5 at 60 fps that is about 31 frames.
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            Color temp = img.color;
            temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            img.color = temp;
            yield return 0;
        }
    }

    IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg)
    {
        float t = 0;
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
            yield return 0;
        }
    }

    public void PlayB() {
        BotS.Play();
    }
}
