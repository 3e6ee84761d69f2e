/*
 * Shows one shield at a time from parallel sprite, name and description arrays. Start reads each
 * shield's lock state and use count from PlayerPrefs. SetRange opens the gallery at the first
 * shield, and ChangeShield steps through it with wraparound. Both move hrgM to the matching
 * sibling position and call SetShield, which picks the tint, overlay and text from the stored
 * state string.
 */
using UnityEngine;

public class shieldGallery : MonoBehaviour
{
    public Sprite[] allShield;
    public string[] allShieldName;
    public string[] allShieldDescription;
    public string[] armorState;

    public GameObject blockObj;
    public UnityEngine.UI.Text textName;
    public UnityEngine.UI.Text textDrescription;
    public UnityEngine.UI.Image imageShield;

    int indexM = 0;

    public Color blockColor;

    public Transform hrgM;
    public GameObject[] dots;
    [HideInInspector]
    public bool isActive = false;

    public string useText;
    int[] used;
    // Use this for initialization
    void Start ()
    {
        // Both per-shield arrays are sized by allShieldName, so allShield must not be longer than
        // it.
        used = new int[allShieldName.Length];

        // This overwrites any Inspector value. A missing key reads as an empty string, and a
        // missing count reads as 0.
        armorState = new string[allShieldName.Length];
        for(int i = 0; i<allShieldName.Length; i++)
        {
            armorState[i] = PlayerPrefs.GetString(allShieldName[i]+"_State");
        }
        for(int i = 0; i<allShieldName.Length; i++)
        {
            used[i] = PlayerPrefs.GetInt("Uses_"+allShieldName[i]);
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
        // One dot is shown per shield, and any extra dots are hidden.
        for (int i = 0; i < dots.Length; i++)
        {
            if (i < allShield.Length)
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
        SetShield(indexM);
    }
    public void ChangeShield(bool cm)
    {
        // Input is ignored until SetRange or SetActive(true) runs.
        if (!isActive)
        {
            return;
        }

        // true steps forward. With 3 shields, index 2 wraps to 0, and stepping back from 0 gives
        // 2.
        if (cm)
        {
            if (indexM < allShield.Length - 1)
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
                indexM = allShield.Length - 1;
            }
        }
        hrgM.SetSiblingIndex(indexM);
        SetShield(indexM);
    }

    void SetShield(int i)
    {
        imageShield.sprite = allShield[i];
        // An empty state gives a tinted icon with the name hidden and no overlay. "Seen" shows the
        // name without the overlay, and "Block" shows the name with it. Any other text shows the
        // overlay and hides the name.
        if (armorState[i] == string.Empty)
        {
            imageShield.color = blockColor;
        }
        else
        {
            imageShield.color = Color.white;
        }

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
            textName.text = allShieldName[i];
            textDrescription.text = allShieldDescription[i]+"\n\n"+useText+" "+used[i];
        }
        else
        {
            textName.text = "??????????";
            textDrescription.text = string.Empty;
        }

    }
}
