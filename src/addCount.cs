using UnityEngine;
using System.Collections;

public class addCount : MonoBehaviour {
	public static addCount		AC;
	private string 		URL = "http://www.stats-host.example/app/addcount.php?";
	private string 		URL2 = "http://www.stats-host.example/app/addscan.php?";
	[HideInInspector]
	public bool 		sending;


	void Awake(){
		AC = this;
	}

	public void WrapperSendPlayed(){
		StartCoroutine(SendPlayed());
	}

	public void WrapperSendScanned(){
		StartCoroutine(SendScanned());
	}


	IEnumerator SendPlayed(){
		sending = true;
		
		string post_url = URL + "disp=android";
		print(post_url);
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		
		if (hs_post.error != null) {
			print("There was an error posting the high score: " + hs_post.error);
		}
		sending = false;
	}

	IEnumerator SendScanned(){
		sending = true;
		
		string post_url = URL2 + "disp=android";
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		
		if (hs_post.error != null) {
			print("There was an error posting the high score: " + hs_post.error);
		}
		sending = false;
	}
}
