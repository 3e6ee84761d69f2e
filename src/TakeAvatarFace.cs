/*
 * Captures a square patch of the rendered screen as the avatar's face and saves it as
 * AvatarFace.png under the persistent data path. TAF is set in Awake, and isTaking stays true
 * during a capture so callers can wait on it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class TakeAvatarFace : MonoBehaviour {
	public static TakeAvatarFace TAF;
	[HideInInspector]
	public bool isTaking;
	public Texture2D area;
	void Awake(){
		TAF = this;
	}

	public void WrapperTakeFace(){
		StartCoroutine(TakeFace());
	}

	void OnGUI(){
	}

	IEnumerator TakeFace(){
		isTaking = true;

		// ReadPixels reads the finished frame, so the capture waits for the end of rendering.
		yield return new WaitForEndOfFrame();

		// Both sides are Screen.width/14, so the patch is square; on a screen 1400 pixels wide,
		// the side is 100.
		int width =  Screen.width / 14;
		int height = Screen.width / 14;
		float startX = Screen.width / 2.23f;
		float startY = Screen.height - Screen.height / 3.3f;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		tex.ReadPixels(new Rect(startX, startY, width, height), 0, 0);
		tex.Apply();

		byte[] bytes = tex.EncodeToPNG();
		Destroy(tex);
		File.WriteAllBytes(Application.persistentDataPath + "/AvatarFace.png", bytes);
		
		yield return new WaitForEndOfFrame();

		isTaking = false;
	}
}
