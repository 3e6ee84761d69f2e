/*
 * Shows and dresses the male or female driver avatar from choices saved in PlayerPrefs, optionally
 * swaps in a prefab from Char, then keeps each renderer's material so ClearMats can put it back.
 * The static AC points at this component from Awake on.
 */
using UnityEngine;

public class AvatarControl : MonoBehaviour {

	public static AvatarControl AC;
	public Color[] mskincolor=new Color[0];
	public Color[] mhaircolor = new Color[0];

	public GameObject [] mhair=new GameObject[0];
	public GameObject[] mcloth = new GameObject[0];
	public GameObject[] mhelmet=new GameObject[0];
	

	public Color[] fskincolor=new Color[0];
	public Color[] fhaircolor= new Color[0];

	public GameObject [] fhair=new GameObject[0];
	public GameObject[] fcloth=new GameObject[0];
	public GameObject[] fhelmet=new GameObject[0];

	public GameObject Mavatar;
	public GameObject Favatar;

	public Renderer mAvatarSkin;
	public Renderer fAvatarSkin;

	Renderer[] allRm = new Renderer[0];
	Renderer[] allRf = new Renderer[0];

	Material[] allMm = new Material[0];
	Material[] allFm = new Material[0];

	public GameObject[] Char;

	void Awake(){
		AC = this;
	}
	// Use this for initialization
	void Start () {
		AC = this;
		// A value of 0 keeps the built-in avatar, and any larger value uses that entry of Char
		// instead.
		int sel = PlayerPrefs.GetInt ("SelectedChar");
		// Any other value, unset included, takes the female branch.
		if (PlayerPrefs.GetString ("Genre") == "Male") {
			Mavatar.SetActive (true);
			// Saved indexes go straight into the arrays, and unset keys read as 0, so each array
			// needs at least one entry.
			mAvatarSkin.material.color = mskincolor [PlayerPrefs.GetInt ("Skin")];
			mhair [PlayerPrefs.GetInt ("Hair")].GetComponent<Renderer> ().material.color = mhaircolor [PlayerPrefs.GetInt ("ColorHair")];
			mhair [PlayerPrefs.GetInt ("Hair")].SetActive (true);
			mcloth [PlayerPrefs.GetInt ("Cloth")].SetActive (true);
			// The helmet is picked with the Cloth index, so the helmet and cloth arrays pair up
			// entry for entry.
			mhelmet [PlayerPrefs.GetInt ("Cloth")].SetActive (true);

			if (sel > 0) {
				Mavatar.SetActive (false);
				GameObject tem=Mavatar;
				// The built-in avatar is only deactivated. The copy takes its parent and local
				// position, and when a CarControllerPlayer exists it also gets the driver
				// Animator.
				Mavatar=Instantiate (Char [sel],Mavatar.transform.position,Mavatar.transform.rotation) as GameObject;
				Mavatar.transform.parent = tem.transform.parent;
				Mavatar.transform.localPosition = tem.transform.localPosition;
				if (CarControllerPlayer.CCP)
					CarControllerPlayer.CCP.Driver = Mavatar.GetComponent<Animator> ();
			}

			allRm=Mavatar.GetComponentsInChildren<Renderer>();
			allMm=new Material[allRm.Length];
			for (int i=0;i<allMm.Length;i++){
				// Reading material gives each renderer its own instance, and these are the
				// instances ClearMats restores.
				allMm[i]=allRm[i].material;
			}
				
		}
		else{
			Favatar.SetActive (true);
			fAvatarSkin.material.color = fskincolor [PlayerPrefs.GetInt ("Skin")];
			fhair [PlayerPrefs.GetInt ("Hair")].GetComponent<Renderer> ().material.color = fhaircolor [PlayerPrefs.GetInt ("ColorHair")];
			fhair [PlayerPrefs.GetInt ("Hair")].SetActive (true);
			fcloth [PlayerPrefs.GetInt ("Cloth")].SetActive (true);
			fhelmet [PlayerPrefs.GetInt ("Cloth")].SetActive (true);
			if (sel > 0) {
				Favatar.SetActive(false);
				GameObject tem=Favatar;
				Favatar=Instantiate (Char [sel],Favatar.transform.position,Favatar.transform.rotation) as GameObject;
				Favatar.transform.parent = tem.transform.parent;
				Favatar.transform.localPosition = tem.transform.localPosition;
				if (CarControllerPlayer.CCP)
					CarControllerPlayer.CCP.Driver = Favatar.GetComponent<Animator> ();
			}
		
			allRf=Favatar.GetComponentsInChildren<Renderer>();
			allFm= new Material[allRf.Length];
			for (int i=0;i<allFm.Length;i++){
				allFm[i]=allRf[i].material;
			}
		}
	}

	/// <summary>
	/// Undoes later material swaps on those renderers. Start fills only one pair of arrays, so the
	/// other loop runs zero times.
	/// </summary>
	public void ClearMats(){
		for (int i=0;i<allRm.Length;i++){
			allRm[i].material=allMm[i];
		}
		for (int i=0;i<allRf.Length;i++){
			allRf[i].material=allFm[i];
		}
	}
}
