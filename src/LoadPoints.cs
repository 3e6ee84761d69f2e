/*
 * Shows the saved "Points" value in scoreTxt once at start; a missing key shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadPoints : MonoBehaviour {
	public Text scoreTxt;
	// Use this for initialization
	void Start () {
		int pts = PlayerPrefs.GetInt("Points");
		scoreTxt.text = pts.ToString();
	}
	
}
