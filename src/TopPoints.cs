/*
 * Shows a leaderboard panel. getTop hides any visible avatar, plays a sound, opens TopB and starts
 * fulltop, which fetches the list once, parses name and score pairs into the lists and then starts
 * printTop to clone the field row for each entry. closeTop restores the avatars and hides the
 * panel, but it does nothing while rows are still being filled. ready blocks overlapping requests,
 * and once already is set, later opens skip both the fetch and the printing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TopPoints : MonoBehaviour {

	public GameObject field;
	public bool ready;
	public GameObject scroll;
	public ScrollRect scrollr;
	public GameObject TopB;

	public GameObject Favatar;
	public GameObject Mavatar;
	public AudioSource STop;
	bool MavatarOn;
	bool FavatarOn;
    
	public GameObject noServer;

	public bool already;
	public List<string> names;
	public List<int> points;

    string URL = "http://www.scoreboard.example/Nitro/getpoints.php?";

	bool isLoading;

	// Use this for initialization
	void Start () {
        ready = true;
	}
	
	// Update is called once per frame
	void Update () {

		// More than seven loaded names turns on the scroll view.
		if (names.Count > 7) {
			scroll.SetActive (true);
			scrollr.enabled=true;
		} else {
			scroll.SetActive (false);
			scrollr.enabled=false;
		}

	}

	public void getTop(){
		if(Favatar && Favatar.activeSelf){
			FavatarOn=true;
			Favatar.SetActive(false);
		}
		if(Mavatar && Mavatar.activeSelf){
			MavatarOn=true;
			Mavatar.SetActive(false);
		}
        STop.Play();
		TopB.SetActive(true);
		StartCoroutine(fulltop());
	}

	IEnumerator fulltop(){
		if(ready&&!already){

			ready=false;

			string post_url = URL;
			WWW hs_post = new WWW(post_url);
			yield return hs_post; 
			if(hs_post.error != null){
				print("There was an error posting the high score: " + hs_post.error);

                noServer.SetActive(true);

			} else {

				// The reply is read as alternating name and score. For example, "Ann|50|Bo|30|"
				// splits into five parts, and the loop runs for i=0 and i=2, so it adds two
				// entries and ignores the trailing empty part. A non-numeric score makes int.Parse
				// throw.
				string[] all=hs_post.text.Split("|"[0]);
				for(int i=0;i<all.Length-1;i+=2){
					names.Add (all[i]);
					points.Add(int.Parse (all[i+1]));
				}
				already=true;
			}
			
			ready=true;
			// printTop runs even after a failed request, in which case it prints whatever the
			// lists already hold.
			StartCoroutine(printTop());
		}else{
			yield return 0;print("ALREADY");
		}
	}


	IEnumerator printTop(){
		isLoading=true;
		for(int i=0; i<names.Count && i <100;i++){
			
			Transform Go = Instantiate<Transform>(field.transform);
			Go.parent=field.transform.parent;
			Go.localScale=new Vector3(1f,1f,1f);
			
			// Each copy sits one world unit below the template row, and at most 100 rows are made.
			Go.position = new Vector3(field.transform.position.x,field.transform.position.y-(1*i),field.transform.position.z);
			
			Go.gameObject.SetActive(true);
			
			
			
			Text[] t= Go.GetComponentsInChildren<Text>();
			
			foreach(Text r in t){
				if(r.gameObject.name=="Pos"){
					r.text=(i+1).ToString();
				}
				if(r.gameObject.name=="Name"){
					r.text=names[i];
				}
				if(r.gameObject.name=="Points"){
					r.text=points[i].ToString();
				}
				
				// Yielding after each Text spreads the filling over many frames, and isLoading
				// keeps closeTop from running until it ends.
				yield return 0;
				
			}
		}
		isLoading=false;      
	}

	public void closeTop(){
		if(isLoading){return;}
		if (MavatarOn) {
			MavatarOn=false;	
			Mavatar.SetActive(true);
		}
		if (FavatarOn) {
			FavatarOn=false;	
			Favatar.SetActive(true);
		}
		TopB.SetActive(false);
	}
}
