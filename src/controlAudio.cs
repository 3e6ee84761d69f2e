using UnityEngine;
using System.Collections;

public class controlAudio : MonoBehaviour {
	public static controlAudio CA;

	public void WrapperPlaySound(int index, Transform where, string kind, bool flag){
	}

	public void WrapperPlaySoundAvatar(int kind, int avatar, Transform where){
	}
}
