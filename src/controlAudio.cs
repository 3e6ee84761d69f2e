using UnityEngine;
using System.Collections;

// The race's sound board: each sound plays from a new source at the place asked, which goes when the clip ends.
public class controlAudio : MonoBehaviour {
	public static controlAudio CA;

	public AudioClip[] weapon = new AudioClip[0];	// WrapperPlaySound kind "weapon", by index
	public AudioClip[] damage = new AudioClip[0];	// kind "damage", by index
	// WrapperPlaySoundAvatar: kind 0 uses a weapon, 1 is hit, 2 jumps; by avatar (0 the player, then CarAIController.indAudio).
	public AudioClip[] avatarWeapon = new AudioClip[0];
	public AudioClip[] avatarHit = new AudioClip[0];
	public AudioClip[] avatarJump = new AudioClip[0];

	void Awake () {
		CA = this;
	}

	// follow: the sound moves along with where (a car hit), else it stays where it started.
	public void WrapperPlaySound(int index, Transform where, string kind, bool follow){
		Play (kind == "weapon" ? weapon : damage, index, where, follow);
	}

	public void WrapperPlaySoundAvatar(int kind, int avatar, Transform where){
		Play (kind == 0 ? avatarWeapon : kind == 1 ? avatarHit : avatarJump, avatar, where, true);
	}

	// A sound with no clip given stays silent.
	void Play (AudioClip[] clips, int index, Transform where, bool follow) {
		if (index >= clips.Length || !clips [index])
			return;
		AudioClip clip = clips [index];
		GameObject go = new GameObject ("Sound " + clip.name);
		go.transform.position = where.position;
		if (follow)
			go.transform.parent = where;
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = clip;
		source.Play ();
		Destroy (go, clip.length);
	}
}
