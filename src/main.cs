/*
 * Draws a full-screen background and an invisible lower-right button that loads Demo_01.
 */
using UnityEngine;

public class main : MonoBehaviour {
	public Texture2D back;
	
	void OnGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), back);
		if(GUI.Button(new Rect(Screen.width/1.18f, Screen.height/1.18f, Screen.width/10, Screen.height/10), string.Empty, new GUIStyle()))
		{
			Application.LoadLevel("Demo_01");
		}
	}
}
