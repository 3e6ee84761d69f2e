/*
 * Awake stores itself in UD; SetAvatar shows or hides the avatar object.
 */
using UnityEngine;
using System.Collections;

public class Userdata : MonoBehaviour {
	public static Userdata UD;
	public GameObject avatar;

	void Awake(){
		UD = this;
	}

	public void SetAvatar(bool show){
		avatar.SetActive(show);
	}
}
