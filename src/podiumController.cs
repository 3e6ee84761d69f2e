/*
 * Stages the end-of-race podium. Start passes the three entries of places into PlayPodium; each
 * entry is a racer id for first, second and third. Id 0 is the player's avatar, cloned from a
 * model chosen by the SelectedChar and Genre prefs. Id 1 is the bolitaA and bolitaB pair, and id
 * n+2 is characters[n]; where the id matches the selection, the avatar is shown instead. Each id
 * is moved to fpPos, spPos or tpPos, and then SmoothMove and SmoothRot glide the camera from
 * camStartPos to camPos over one second.
 */
using UnityEngine;
using System.Collections;

public class podiumController : MonoBehaviour {

	public GameObject podium;
	public Transform cam;
	public Transform camPos;
	public Transform camStartPos;

	/// <summary>
	/// Racer ids for first, second and third place, which Start reads once, so they must be set
	/// before Start runs.
	/// </summary>
	public int[] places = new int[3];

	public Transform[] characters;
	public Transform avatar;
	public int[] idChar;
	public Transform bolitaA;
	public Transform bolitaB;
	public Transform mAvatar;
	public Transform fAvatar;
	public RuntimeAnimatorController RAC;
	public Transform fpPos;
	public Transform spPos;
	public Transform tpPos;

	public AvatarControl AC;
	public Transform[] charactersCel;
	public RuntimeAnimatorController[] charRAC;

	// Use this for initialization
	void Start () 
	{
		StartCoroutine (PlayPodium (places[0], places[1], places[2]));
	}

	IEnumerator PlayPodium(int fp, int sp, int tp)
	{
		int sel = PlayerPrefs.GetInt ("SelectedChar");
		if(sel == 0)
		{
			mAvatar = AC.Mavatar.transform;
			fAvatar = AC.Favatar.transform;
		}
		else
		{
			// With a chosen character both gender slots hold the same prefab, so the Genre pref no
			// longer changes what is cloned.
			mAvatar = charactersCel[sel];
			fAvatar = charactersCel[sel];
		}
		podium.SetActive (true);
		if (fp == 0 || sp == 0 || tp == 0)
		{
			Transform go = null;
			Transform place = null;
			// Here and in the later blocks, an id listed in several places appears only at the
			// highest one, since fp is tested before sp and tp.
			if(fp == 0)
			{
				place = fpPos;
			}
			else if(sp == 0)
			{
				place = spPos;
			}
			else
			{
				place = tpPos;
			}
			AvatarControl.AC.ClearMats();
			if (PlayerPrefs.GetString ("Genre") == "Male") 
			{
				go = Instantiate (mAvatar, place.position, place.rotation) as Transform;
				go.parent = place.parent;
				go.localScale = place.localScale;
				if(sel == 0)
				{
					go.GetComponent<Animator> ().runtimeAnimatorController = RAC;
				}
				else
				{
					go.GetComponent<Animator> ().runtimeAnimatorController = charRAC[sel];
				}
				go.gameObject.SetActive (true);
			} 
			else 
			{
				go = Instantiate(fAvatar, place.position, place.rotation) as Transform;
				go.parent = place.parent;
				go.localScale = place.localScale;
				if(sel == 0)
				{
					go.GetComponent<Animator> ().runtimeAnimatorController = RAC;
				}
				else
				{
					go.GetComponent<Animator> ().runtimeAnimatorController = charRAC[sel];
				}
				go.gameObject.SetActive (true);
			}
		}
		if (fp == 1 || sp == 1 || tp == 1)
		{
			Transform place = null;
			if(fp == 1)
			{
				place = fpPos;
			}
			else if(sp == 1)
			{
				place = spPos;
			}
			else 
			{
				place = tpPos;
			}
			if(sel != 3)
			{
				bolitaA.localPosition = place.localPosition;
				bolitaA.localRotation = place.localRotation;
				// Rotation is copied before the offset so that right follows the place's
				// orientation, putting the pair half a unit either side of the spot.
				bolitaA.localPosition -= bolitaA.right * 0.5f;
				bolitaA.gameObject.SetActive(true);
				bolitaB.localPosition = place.localPosition;
				bolitaB.localRotation = place.localRotation;
				bolitaB.localPosition += bolitaB.right * 0.5f;
				bolitaB.gameObject.SetActive(true);
			}
			else
			{
				avatar.localPosition = place.localPosition;
				avatar.localRotation = place.localRotation;
				avatar.gameObject.SetActive (true);
			}
		}
		for (int i = 0; i < characters.Length; ++i) 
		{
			if (fp == i+2 || sp == i+2 || tp == i+2) 
			{
				Transform place = null;
				if(fp == i+2)
				{
					place = fpPos;
				}
				else if(sp == i+2)
				{
					place = spPos;
				}
				else 
				{
					place = tpPos;
				}
				// When idChar[i] equals the selection the player is that character, so the shared
				// avatar stands there instead of the stock model.
				if (sel != idChar[i])
				{
					characters[i].localPosition = place.localPosition;
					characters[i].localRotation = place.localRotation;
					characters[i].gameObject.SetActive(true);
				}
				else
				{
					avatar.localPosition = place.localPosition;
					avatar.localRotation = place.localRotation;
					avatar.gameObject.SetActive(true);
				}
			}
		}
		// CarCam is disabled so it cannot move the camera during the tween, and zeroing the child
		// camera's offset makes the rig's pose the view.
		this.cam.GetComponent<CarCam>().enabled = false;
		this.cam.GetComponentInChildren<Camera>().transform.localPosition = Vector3.zero;
		this.cam.parent = camPos.parent;
		this.cam.localPosition = camStartPos.localPosition;
		this.cam.localRotation = camStartPos.localRotation;
		StartCoroutine(SmoothMove(this.cam.localPosition, camPos.localPosition, 1f, cam));
		StartCoroutine (SmoothRot (this.cam.localRotation, camPos.localRotation, 1f, cam));
		yield return new WaitForSeconds (2f);
	}

	public IEnumerator SmoothMove (Vector3 startpos, Vector3 endpos, float seconds, Transform trans)
	{
		float t = 0.0f;
		// Each frame adds deltaTime/seconds to t, so seconds 1 at 60 fps takes about 60 frames;
		// SmoothStep clamps t, so the last frame lands on endpos.
		while (t <= 1.0) {
			t += Time.deltaTime/seconds;
			trans.localPosition  = Vector3.Lerp (startpos, endpos, Mathf.SmoothStep (0.0f, 1.0f, t));
			yield return 0;
		}
	}

	public IEnumerator SmoothRot (Quaternion startpos, Quaternion endpos, float seconds, Transform trans)
	{
		float t = 0.0f;
		while (t <= 1.0) {
			t += Time.deltaTime/seconds;
			trans.localRotation  = Quaternion.Lerp (startpos, endpos, Mathf.SmoothStep (0.0f, 1.0f, t));
			yield return 0;
		}
	}
}
