/*
 * Runs an immediate-mode menu that is redrawn on every OnGUI call, with bool flags choosing one
 * screen: main, collector, customisation, map or a loading image. Buttons are invisible rects
 * sized as fractions of the screen, placed over background textures; a click flips the flags, so
 * the next frame draws another screen. Leaving customisation starts coroutines that animate the HM
 * and WC fields that MapGUI reads, and the map button stops them and loads Demo_01 asynchronously.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// This serializable wrapper lets the Inspector edit a jagged texture grid, which CustomGUI reads
/// as cusBack[z].img[y].img[x].
/// </summary>
[System.Serializable]
public class TextureArray2D
{
	public Texture2D[] img;
}

[System.Serializable]
public class TextureArray3D
{
	public TextureArray2D[] img;
}

public class main_GUI : MonoBehaviour {
	public Texture2D main;
	public Texture2D colMain;
	public Texture2D colKingdom;
	public Texture2D colMonster;
	public Texture2D colArmor;
	public Texture2D colWeapon;
	public Texture2D colShield;
	private string typeCol = string.Empty;
	private bool showMain = true;
	private bool showCollector;
	public TextureArray3D[] cusBack;
	private bool showCustom;
	/// <summary>
	/// These are the selected customisation indices; each starts at 0 and the arrow buttons keep it
	/// within 0 to 2.
	/// </summary>
	private int x;
	private int y;
	private int z;
	public Texture2D map;
	public Texture2D marker;
	public Texture2D clouds;
	private bool showMap;
	private float HM;
	/// <summary>
	/// This is the horizontal cloud offset, which SmoothMoveWC animates from 0 to Screen.width.
	/// </summary>
	private float WC;
	public GUIStyle goBack;
	public GUIStyle next;
	public Texture2D logo;
	
	void Start ()
	{
		// This matches the low end of the PlayEffects2 bob range, so the marker starts where the
		// first move begins.
		HM = Screen.height/3.5f;
	}

	void OnGUI ()
	{
		// The else-if chain gives showMain priority, so only one screen is drawn even if several
		// flags are set; the logo is drawn over every screen.
		if(showMain)
		{
			MainGUI();
		}
		else if(showCollector)
		{
			CollectorGUI();
		}
		else if(showCustom)
		{
			CustomGUI();
		}
		else if(showMap)
		{
			MapGUI();
		}
		else if(showLoad)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), loading);
		}
		GUI.DrawTexture(new Rect(Screen.width/1.2f, Screen.height/100, Screen.width/6.52f, Screen.height/6.4f), logo);
	}

	private void MainGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), main);
		if(GUI.Button(new Rect(Screen.width/11.5f, Screen.height/2.18f, Screen.width/2.8f, Screen.height/4), string.Empty, new GUIStyle()))
		{
			showMain = false;
			showCustom = true;
		}
		if(GUI.Button(new Rect(Screen.width/11.5f, Screen.height/1.37f, Screen.width/2.8f, Screen.height/4), string.Empty, new GUIStyle()))
		{
			showMain = false;
			showCollector = true;
		}
	}

	private void CollectorGUI ()
	{
		// typeCol holds the collector sub-page; the empty string is the overview page.
		if(typeCol == string.Empty)
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colMain);
			if(GUI.Button(new Rect(Screen.width/50, Screen.height/50, Screen.width/4.94f, Screen.height/10.52f), string.Empty, goBack))
			{
				showMain = true;
				showCollector = false;
			}
			if(GUI.Button(new Rect(Screen.width/4f, Screen.height/1.68f, Screen.width/7.8f, Screen.height/5.9f), string.Empty, new GUIStyle()))
			{
				typeCol = "kingdom";
			}
			if(GUI.Button(new Rect(Screen.width/1.6f, Screen.height/1.75f, Screen.width/9f, Screen.height/7.2f), string.Empty, new GUIStyle()))
			{
				typeCol = "armor";
			}
		}
		else if(typeCol == "kingdom")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colKingdom);
			if(GUI.Button(new Rect(Screen.width/50, Screen.height/50, Screen.width/4.94f, Screen.height/10.52f), string.Empty, goBack))
			{
				typeCol = string.Empty;
			}
			if(GUI.Button(new Rect(Screen.width/3.1f, Screen.height/3.1f, Screen.width/5.5f, Screen.height/4f), string.Empty, new GUIStyle()))
			{
				typeCol = "monster";
			}
		}
		else if(typeCol == "monster")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colMonster);
			if(GUI.Button(new Rect(Screen.width/50, Screen.height/50, Screen.width/4.94f, Screen.height/10.52f), string.Empty, goBack))
			{
				typeCol = "kingdom";
			}
		}
		else if(typeCol == "armor")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colArmor);
			if(GUI.Button(new Rect(Screen.width/50, Screen.height/50, Screen.width/4.94f, Screen.height/10.52f), string.Empty, goBack))
			{
				typeCol = string.Empty;
			}
		}
		else if(typeCol == "weapon")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colWeapon);
		}
		else if(typeCol == "shield")
		{
			GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), colShield);
		}
	}

	public void CustomGUI ()
	{
		// cusBack needs at least three entries at every level, since x, y and z can each reach 2.
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), cusBack[z].img[y].img[x]);
		if(GUI.Button(new Rect(Screen.width/50, Screen.height/50, Screen.width/4.94f, Screen.height/10.52f), string.Empty, goBack))
		{
			showMain = true;
			showCustom = false;
		}
		// The string form of StartCoroutine lets MapGUI stop these loops by name.
		if(GUI.Button(new Rect(Screen.width-Screen.width/50-Screen.width/4.28f, Screen.height-Screen.height/50-Screen.height/10.52f, Screen.width/4.28f, Screen.height/10.52f), string.Empty, next))
		{
			showCustom = false;
			showMap = true;
			StartCoroutine("PlayEffects");
			StartCoroutine("PlayEffects2");
		}

		// x
		if(GUI.Button(new Rect(Screen.width/1.55f, Screen.height/3.2f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			// The left arrow steps down with wrap (0 to 2, 2 to 1, 1 to 0) and the right arrow
			// steps up (0, 1, 2, 0); the y and z pairs work the same way.
			if(x == 0)
			{
				x = 2;
			}
			else if(x <= 2)
			{
				x--;
			}
		}
		if(GUI.Button(new Rect(Screen.width/1.21f, Screen.height/3.2f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			if(x == 2)
			{
				x = 0;
			}
			else if(x >= 0)
			{
				x++;
			}
		}
		// y
		if(GUI.Button(new Rect(Screen.width/1.55f, Screen.height/2.05f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			if(y == 0)
			{
				y = 2;
			}
			else if(y <= 2)
			{
				y--;
			}
		}
		if(GUI.Button(new Rect(Screen.width/1.21f, Screen.height/2.05f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			if(y == 2)
			{
				y = 0;
			}
			else if(y >= 0)
			{
				y++;
			}
		}
		// z
		if(GUI.Button(new Rect(Screen.width/1.55f, Screen.height/1.53f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			if(z == 0)
			{
				z = 2;
			}
			else if(z <= 2)
			{
				z--;
			}
		}
		if(GUI.Button(new Rect(Screen.width/1.21f, Screen.height/1.53f, Screen.width/10, Screen.height/8), string.Empty, new GUIStyle()))
		{
			if(z == 2)
			{
				z = 0;
			}
			else if(z >= 0)
			{
				z++;
			}
		}
	}

	public void MapGUI ()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), map);
		GUI.DrawTexture(new Rect(Screen.width/2.27f, HM, Screen.width/18.61f, Screen.height/7.31f), marker);
		// Two copies are drawn one screen width apart, so as WC runs from 0 to Screen.width the
		// pair scrolls with no gap, and a restart at 0 looks the same as the end.
		GUI.DrawTexture(new Rect(WC, Screen.height/2 - Screen.height/4.74f, Screen.width, Screen.height/2.37f), clouds);
		GUI.DrawTexture(new Rect(WC-Screen.width, Screen.height/2 - Screen.height/4.74f, Screen.width, Screen.height/2.37f), clouds);
		if(GUI.Button(new Rect(Screen.width/2.4f, Screen.height/3.3f, Screen.width/10f, Screen.height/6f), string.Empty, new GUIStyle()))
		{
			showLoad = true;
			showMap = false;
			StopCoroutine("PlayEffects");
			StopCoroutine("PlayEffects2");
			StartCoroutine("LoadScene");
		}
	}

	private IEnumerator PlayEffects ()
	{
		while(true)
		{
			// This restarts the 60-second scroll just as the previous one ends, so the clouds move
			// without a pause.
			StartCoroutine(SmoothMoveWC(0f, Screen.width, 60f));
			yield return new WaitForSeconds(60f);
		}
	}

	private bool showLoad;
	public Texture2D loading;

	private IEnumerator LoadScene ()
	{
		// Progress is only logged; the loading image stays up until the new level replaces this
		// scene.
		AsyncOperation aOperation = Application.LoadLevelAsync("Demo_01");
		while(!aOperation.isDone)
		{
			Debug.Log(aOperation.progress);
			yield return 0;
		}
	}

	private IEnumerator PlayEffects2 ()
	{
		while(true)
		{
			// This bobs the marker between Screen.height/3.5 and Screen.height/3.2, which is about
			// 309 and 338 on a 1080-pixel screen, spending one second each way.
			StartCoroutine(SmoothMoveHM(Screen.height/3.5f, Screen.height/3.2f, 1f));
			yield return new WaitForSeconds(1f);
			StartCoroutine(SmoothMoveHM(Screen.height/3.2f, Screen.height/3.5f, 1f));
			yield return new WaitForSeconds(1f);
		}
	}

	private IEnumerator SmoothMoveHM (float startpos, float endpos, float seconds)
	{
		float t = 0f;
		while (t <= 1f) {
			t += Time.deltaTime/seconds;
			HM = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0f, 1f, t));
			yield return 0;
		}
	}
	
	private IEnumerator SmoothMoveWC (float startpos, float endpos, float seconds)
	{
		float t = 0f;
		while (t <= 1f) {
			t += Time.deltaTime/seconds;
			// The move is linear rather than SmoothStep, so the clouds drift at a constant speed;
			// Mathf.Lerp clamps t, so the last frame lands on endpos.
			WC = Mathf.Lerp(startpos, endpos, t);
			yield return 0;
		}
	}
}
