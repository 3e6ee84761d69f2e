/*
 * Start loads each armor's state string and use count from PlayerPrefs by its name. SetRange
 * resets to the first armor and shows one dot per armor; ChangeArmor does nothing while isActive
 * is false, and otherwise steps the index with wraparound. Both then move hrgM to that sibling
 * position and call SetArmor, which sets tint, block overlay and texts from the stored state.
 */
using UnityEngine;
using System.Collections;

public class armorGallery : MonoBehaviour {
	public Sprite[] allArmor;
	public string[] allArmorName;
	public string[] allArmorDescription;
	string[] armorState;

	public GameObject blockObj;
	public UnityEngine.UI.Text textName;
	public UnityEngine.UI.Text textDrescription;
	public UnityEngine.UI.Image imageArmor;

	int indexM = 0;

	public Color blockColor;

	public Transform hrgM;
	public GameObject[] dots;
	[HideInInspector]
	public bool isActive;

	public string useText;
	int[] used;
	// Use this for initialization
	void Start ()
	{
		// used and armorState follow allArmorName's length while browsing follows allArmor's, so
		// the two arrays must match.
		used = new int[allArmorName.Length];

		armorState = new string[allArmorName.Length];
		for(int i = 0; i<allArmorName.Length; i++)
		{
			armorState[i] = PlayerPrefs.GetString(allArmorName[i]+"_State");
		}
		for(int i = 0; i<allArmorName.Length; i++)
		{
			used[i] = PlayerPrefs.GetInt("Uses_"+allArmorName[i]);
		}
	}

	public void SetActive(bool sa)
	{
		isActive = sa;
	}

	public void SetRange()
	{
		blockObj.SetActive(false);
		isActive = true;
		for (int i = 0; i < dots.Length; i++)
		{
			if (i < allArmor.Length)
			{
				dots[i].SetActive(true);
			}
			else
			{
				dots[i].SetActive(false);
			}
		}
		indexM = 0;
		hrgM.SetSiblingIndex(indexM);
		SetArmor(indexM);
	}
	public void ChangeArmor(bool cm)
	{
		if (!isActive)
		{
			return;
		}

		if (cm)
		{
			// Wraps around: with four armors, forward from 3 gives 0 and back from 0 gives 3.
			if (indexM < allArmor.Length - 1)
			{
				indexM++;
			}
			else
			{
				indexM = 0;
			}
		}
		else
		{
			if (indexM > 0)
			{
				indexM--;
			}
			else
			{
				indexM = allArmor.Length - 1;
			}
		}
		hrgM.SetSiblingIndex(indexM);
		SetArmor(indexM);
	}

	void SetArmor(int i)
	{
		imageArmor.sprite = allArmor[i];
		if (armorState[i] == string.Empty)
		{
			imageArmor.color = blockColor;
		}
		else
		{
			imageArmor.color = Color.white;
		}

		// The three checks are separate: blockObj shows for any state except empty and "Seen", and
		// the name appears only for "Seen" or "Block".
		if (armorState[i] == string.Empty || armorState[i] == "Seen")
		{
			blockObj.SetActive(false);
		}
		else
		{
			blockObj.SetActive(true);
		}

		if (armorState[i] == "Seen" || armorState[i] == "Block")
		{
			textName.text = allArmorName[i];
			textDrescription.text = allArmorDescription[i]+"\n\n"+useText+" "+used[i];
		}
		else
		{
			textName.text = "??????????";
			textDrescription.text = string.Empty;
		}

	}
}
