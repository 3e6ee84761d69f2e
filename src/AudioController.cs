using UnityEngine;
using System.Collections;

/// <summary>
/// The city part's audio: started first by GameController, it applies Game.Audio.disabled and
/// holds the clips the vehicles play, found by the name of their Sounds value.
/// </summary>
public class AudioController : MonoBehaviour
{
	public static AudioController instance;
	public AudioClip[] clips = new AudioClip[0];

	public void start()
	{
		instance = this;
		AudioListener.volume = Game.Audio.disabled ? 0.0f : 1.0f;
	}

	/// <summary>
	/// Null when the controller has not started or holds no clip of that name.
	/// </summary>
	public static AudioClip getClip(Sounds sound)
	{
		if (instance == null) {
			return null;
		}
		foreach (AudioClip clip in instance.clips) {
			if (clip.name == sound.ToString()) {
				return clip;
			}
		}
		return null;
	}
}
