/*
 * Loads the scene named in lvl when N is pressed.
 */
using UnityEngine;

public class nextLvl : MonoBehaviour {
	public string lvl;

	void Update ()
	{
		if(Input.GetKeyDown(KeyCode.N))
		{
			Application.LoadLevel(lvl);
		}
	}
}
