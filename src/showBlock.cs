/*
 * Shows either a lock countdown or an unlocked marker on a scanned card for cars, upgrades and
 * weapons. Start copies each item's status and lock start time from PlayerPrefs into lists that
 * share the name lists' indices. WrapperSetMsg, reached through the static SB instance, runs
 * SetMsg unless ARSet.ARS.isInSet is set. SetMsg uses CheckBlocked to decide between showing the
 * countdown and writing an unlocked status back to PlayerPrefs. It then attaches parentMsg to the
 * card or detaches it.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;

public class showBlock : MonoBehaviour
{
	public static showBlock SB;
	public Transform parentMsg;
    public Transform logo;
    public Transform posUnBlock;
	public GameObject backMsg;
	public TextMesh txt;

    public List<string> carName;
    public List<string> upgradeName;
    public List<string> weaponName;

    [HideInInspector]
    public List<string> carDate;
    [HideInInspector]
    public List<string> upgradeDate;
    [HideInInspector]
    public List<string> weaponDate;

	[HideInInspector]
	public List<string> upgradeState;
	[HideInInspector]
	public List<string> weaponState;
	[HideInInspector]
	public List<string> carState;

    public List<int> blockTimeC;
    public List<int> blockTimeU;
    public List<int> blockTimeW;

    private Vector3 logoOriginPos;
    
    void Awake()
    {
		SB = this;
    }

	// Use this for initialization
	void Start ()
    {
        logoOriginPos = logo.localPosition;
		// These keys match the "Status"+type+ind keys built in SetMsg when type is "Car",
		// "Upgrade" or "Weapon".
		for (int i = 0; i < carName.Count; i++)
		{
            string stat = PlayerPrefs.GetString("StatusCar" + i);
            carState.Add(stat);
            string timeC = PlayerPrefs.GetString("CarTime" + i);
            carDate.Add(timeC);
		}

        for (int i = 0; i < upgradeName.Count; i++)
        {
            string stat = PlayerPrefs.GetString("StatusUpgrade" + i);
            upgradeState.Add(stat);
            string timeU = PlayerPrefs.GetString("UpgradeTime" + i);
            upgradeDate.Add(timeU);
        }
        for (int i = 0; i < weaponName.Count; i++)
        {
            string stat = PlayerPrefs.GetString("StatusWeapon" + i);
            weaponState.Add(stat);
            string timeW = PlayerPrefs.GetString("WeaponTime" + i);
            weaponDate.Add(timeW);
        }
    }
    public void WrapperSetMsg(Transform card, Transform pos, bool p, int ind, string type)
    {
        if (!ARSet.ARS.isInSet)
        {
            StartCoroutine(SetMsg(card, pos, p, ind, type));
        }
    }
    IEnumerator SetMsg(Transform card, Transform pos, bool p, int ind, string type)
    {
        // p is true to show the message on card and false to hide it.
        if (p)
        {
            if (PlayerPrefs.GetString("Status" + type + ind) == "Blocked")
            {
                // This is the remaining lock time in minutes. For example, a 120-minute lock
                // started 45 minutes ago leaves 75, which is shown as "01:15 hrs".
                int leftTime = CheckBlocked(type, ind);
                if (leftTime > 0)
                {
                    int h = leftTime / 60;
                    int min = leftTime % 60;
                    string timeTxt = "minutos";
                    if (h > 0)
                    {
                        timeTxt = "horas";
                    }
                    txt.gameObject.SetActive(true);
                    backMsg.SetActive(true);
                    logo.localPosition = logoOriginPos;
                    txt.text = h.ToString("00") + ":" + min.ToString("00") + " hrs";

					ARSet.ARS.isBlock = true;
                }
                else
                {
                    txt.gameObject.SetActive(false);
                    backMsg.SetActive(false);
                    logo.localPosition = posUnBlock.localPosition;
                    // The lock has expired, so cars are stored as "PowerOn" and other types as
                    // "Scanned".
                    if (type != "Car")
                    {
                        PlayerPrefs.SetString("Status" + type + ind, "Scanned");
                    }
                    else
                    {
                        PlayerPrefs.SetString("Status" + type + ind, "PowerOn");
                    }
                }
            }
            else
            {
                txt.gameObject.SetActive(false);
                backMsg.SetActive(false);
                logo.localPosition = posUnBlock.localPosition;
                if(type!="Car")
                {
                    PlayerPrefs.SetString("Status" + type + ind, "Scanned");
                }
                else
                {
                    PlayerPrefs.SetString("Status" + type + ind, "PowerOn");
                }
            }

            // Setting parent keeps the world pose, so the local pose copied from pos is applied
            // next, placing the message relative to card.
            this.parentMsg.parent = card;
            this.parentMsg.localPosition = pos.localPosition;
            this.parentMsg.localRotation = pos.localRotation;
            // Car cards get the message moved into place but not shown.
            if (type != "Car")
            {
                this.parentMsg.gameObject.SetActive(true);
            }

			ARSet.ARS.isChecking = true;
        }
        else
        {
            // This is skipped when parentMsg is unassigned or destroyed.
            if (this.parentMsg)
            {
                this.parentMsg.parent = null;
                this.parentMsg.gameObject.SetActive(false);
            }
        }
        // All the work above runs as soon as the coroutine starts, and this only waits one frame
        // before it ends.
        yield return 0;
    }

    int CheckBlocked(string type, int ind)
    {
        TimeSpan ts = new TimeSpan();

        int res = 0;
        // This uses the dates read in Start rather than fresh PlayerPrefs values. The cast
        // truncates elapsed minutes, and any other type returns 0, which SetMsg treats as
        // unlocked.
        if (type == "Car")
        {
            ts = DateTime.Now - Convert.ToDateTime(carDate[ind]);
            res = blockTimeC[ind] - (int)ts.TotalMinutes;
        }
        else if (type == "Upgrade")
        {
            ts = DateTime.Now - Convert.ToDateTime(upgradeDate[ind]);
            res = blockTimeU[ind] - (int)ts.TotalMinutes;

        }
        else if (type == "Weapon")
        {
            ts = DateTime.Now - Convert.ToDateTime(weaponDate[ind]);
            res = blockTimeW[ind] - (int)ts.TotalMinutes;

        }
        return res;

    }
    IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg)
    {
        float t = 0.0f;
        // Mathf.SmoothStep clamps t to 0..1, so the last frame sets alpha exactly to endpos.
        while (t <= 1.0)
        {
            t += Time.deltaTime / seconds;
            cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return 0;
        }
    }


}
