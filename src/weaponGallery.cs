/*
 * Shows one weapon at a time from parallel sprite, name and description arrays. Start reads each
 * weapon's lock state and use count from PlayerPrefs. SetRange opens the gallery at the first
 * weapon, and ChangeWeapon steps through it with wraparound. Both move hrgM to the matching
 * sibling position and call SetWeapon, which picks the tint, overlay and text from the state
 * string.
 */
using UnityEngine;

public class weaponGallery : MonoBehaviour
{
    public Sprite[] allWeapon;
    public string[] allWeaponName;
    public string[] allWeaponDescription;
    string[] weaponState;
    public GameObject blockObj;
    public UnityEngine.UI.Text textName;
    public UnityEngine.UI.Text textDrescription;
    public UnityEngine.UI.Image imageWeapon;

    int indexM = 0;

    public Color blockColor;

    public Transform hrgM;
    [HideInInspector]
    public bool isActive = false;
    public GameObject[] dots;

    public string useText;
    int[] used;

    // Use this for initialization
    void Start ()
    {
        // Both arrays are sized by allWeaponName, so allWeapon must not be longer than it.
        used = new int[allWeaponName.Length];
        weaponState = new string[allWeaponName.Length];
        for (int i = 0; i < allWeaponName.Length; i++)
        {
            // A missing key reads as an empty string, and a missing count reads as 0.
            weaponState[i] = PlayerPrefs.GetString(allWeaponName[i]+"_State");
        }
        for(int i = 0; i<allWeaponName.Length; i++)
        {
            used[i] = PlayerPrefs.GetInt("Uses_"+allWeaponName[i]);
        }
	}
    public void SetActive(bool sa)
    {
        isActive = sa;
    }
    public void SetRange()
	{
		// blockObj is not hidden here, but SetWeapon sets it for the first weapon anyway.
		isActive = true;
		for (int i = 0; i < dots.Length; i++)
		{
			if (i < allWeapon.Length)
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
		SetWeapon(indexM);
	}
    public void ChangeWeapon(bool cm)
    {
        // Input is ignored until SetRange or SetActive(true) runs.
        if (!isActive)
        {
            return;
        }
            
        // true steps forward. With 4 weapons, index 3 wraps to 0, and stepping back from 0 gives
        // 3.
        if (cm)
        {
            if (indexM < allWeapon.Length - 1)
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
                indexM = allWeapon.Length - 1;
            }
        }
        hrgM.SetSiblingIndex(indexM);
        SetWeapon(indexM);
    }

    void SetWeapon(int i)
    {
        imageWeapon.sprite = allWeapon[i];
        // An empty state is tinted with the name hidden and no overlay. "Seen" shows the name
        // without the overlay, and "Block" shows it with the overlay. Any other text shows the
        // overlay and hides the name.
        if(weaponState[i] == string.Empty)
        {
            imageWeapon.color = blockColor;
        }
        else
        {
            imageWeapon.color = Color.white;
        }

        if (weaponState[i] == string.Empty || weaponState[i] == "Seen")
        {
            blockObj.SetActive(false);
        }
        else
        {
            blockObj.SetActive(true);
        }

        if (weaponState[i] == "Seen" || weaponState[i] == "Block")
        {
            textName.text = allWeaponName[i];
            textDrescription.text = allWeaponDescription[i]+"\n\n"+useText+" "+used[i];
        }
        else
        {
            textName.text = "??????????";
            textDrescription.text = string.Empty;
        }

    }
}
