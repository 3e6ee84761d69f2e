/*
 * Fetches notifications from a web server, lists them as cloned button rows, and keeps a badge
 * showing how many are unread. fullNotify loads id, title and message triples into Mslist, and
 * printNotify builds one row per entry, so a row's index in lisbt matches its message's index in
 * Mslist; ShowMsjW relies on this. Read state is kept only in PlayerPrefs, as a ReadNotification
 * key per id, and GetNoRead checks these keys against the server's id list. The ready flag lets
 * one request run at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Notifications : MonoBehaviour {

	public GameObject field;
	/// <summary>
	/// False while a request from fullNotify or GetNoRead is pending; a GetNoRead started meanwhile
	/// does nothing, and fullNotify shows the no-server panel instead.
	/// </summary>
	public bool ready;

	public GameObject scroll;
	public ScrollRect scrollr;


	private Button[] lisbt = new Button[10];

	public GameObject Notify;
	public GameObject ShowMsj;
	public GameObject NotReadNo;
	public Text NotRead;
	private int notnum;
	

	public Text Title;
	public Text Message;

	public GameObject noServer;

	private string URL = "http://www.gamestudio.example/Nitro/getnotifications.php?";
	private string URL2 = "http://www.gamestudio.example/Nitro/getnotid.php?";

	void Awake(){
		ready = true;
	}

	List<registredms> Mslist = new List<registredms>();
	// Use this for initialization
	void Start () {
	StartCoroutine (GetNoRead ());
	}
	
	// Update is called once per frame
	void Update () {
		// The scroll view is active only when more than five messages are listed.
		if (Mslist.Count > 5) {
			scroll.SetActive (true);
			scrollr.enabled = true;
		} else {
			scroll.SetActive (false);
			scrollr.enabled = false;
		}
	}

	public void getNotify(){
		Notify.SetActive (true);
		StartCoroutine (fullNotify ());
		StartCoroutine (GetNoRead ());

	}

	IEnumerator fullNotify(){
		if (ready) {
			ready =false;
			string post_url = URL;
			// Post the URL to the site and create a download object to get the result.
			WWW hs_post = new WWW(post_url);
			yield return hs_post; // Wait until the download is done
			if (hs_post.error != null)
			{
				print( "There was an error posting the high score: " + hs_post.error );
				noServer.SetActive(true);
				ready = true;
			}else{
			// The response is split on '|' into triples with a trailing separator: '1|Hi|Text|'
			// splits into four parts, and the loop reads indices 0 to 2 and skips the empty last
			// part.
			string[] all = hs_post.text.Split("|"[0]);
			for(int i = 0; i < all.Length -1 ; i+=3){
				Mslist.Add(new registredms(all[i],all[i+1],all[i+2]));
			}
			ready = true;
			printNotify();
			}
		} else {
			print("Enter");
			noServer.SetActive(true);
			Notify.SetActive(true);
		}

	}

	public void printNotify(){

		// lisbt is rebuilt to match Mslist; closeNotify destroys these rows and clears Mslist, so
		// the next load starts empty.
		lisbt = new Button[Mslist.Count];
		for(int a = 0; a < Mslist.Count; a ++ ){
			// Each row is a clone of the field template, placed one world unit below the previous
			// one; rows whose id already has a read key turn white.
			Transform row = Instantiate<Transform>(field.transform);
			row.parent = field.transform.parent;
			row.localScale = new Vector3(1,1,1);
			row.position = new Vector3(field.transform.position.x,field.transform.position.y - 1*a,field.transform.position.z);
			row.gameObject.SetActive(true);

			lisbt[a] = row.GetComponent<Button> ();
			
			Text[] txt = row.GetComponentsInChildren<Text>();
			Image[] im = row.GetComponentsInChildren<Image>();
			foreach (Text t in txt) {
				if(t.gameObject.name == "Title"){
					t.text = Mslist[a].title;
				}
			}
			if(PlayerPrefs.HasKey("ReadNotification" + Mslist[a].id)){
				row.GetComponent<Image>().color = Color.white;
			}
			print(Mslist[a]);

		}


	}
	public void closeNotify(){
		Notify.SetActive (false);
		foreach (Button b in lisbt) {
			if (b)
				Destroy (b.gameObject);
		}
		Mslist.Clear ();
		StartCoroutine (GetNoRead ());
	}

	

	public void ShowMsjW(Button bt){

		Image[] im = bt.gameObject.GetComponentsInChildren<Image>();


		bt.GetComponent<Image>().color = Color.white;
		int numbt = 0;
		// Finds the clicked button's index; a button not found in lisbt falls back to message 0.
		for (int i = 0; i < lisbt.Length ; i ++) {
			if(bt == lisbt[i]){
				numbt = i;
			}
		}

		Title.text = Mslist [numbt].title;
		Message.text = Mslist [numbt].message;

		// Marks this id as read, then recounts the unread badge.
		PlayerPrefs.SetString("ReadNotification"+Mslist[numbt].id, "Yes");
		ShowMsj.SetActive (true);
	
		StartCoroutine (GetNoRead ());
	}
	public void closemsj(){
		ShowMsj.SetActive (false);
	}

	public void GetNoR(){
		StartCoroutine (GetNoRead ());
	}

	/// <summary>
	/// Message record that is compared and ordered by id alone, using string comparison, so the ids
	/// '10' and '9' are ordered as text, not as numbers.
	/// </summary>
	public class registredms : System.IEquatable<registredms> , System.IComparable<registredms>  {

		public string id;
		public string title;
		public string message;
		
		
		public registredms ()
		{}
		
		
		public registredms (string p, string t ,string m)
		{ 
			this.id = p; 
			this.title = t; 
			this.message = m; 
		}
		
		
		public int CompareTo(	registredms compareus ) {
			// A null value means that this object is greater.
			if (compareus == null)
				return 1;
			
			else
				return this.id.CompareTo(compareus.id);
		}
		
		
		public bool Equals(	registredms other) {
			if (other == null) return false;
			return (this.id.Equals(other.id));
		}
	}

	IEnumerator GetNoRead(){
		

		if (ready) {
			ready =false;
			string post_url = URL2;
			// Post the URL to the site and create a download object to get the result.
			WWW hs_post = new WWW(post_url);
			yield return hs_post; 
			if (hs_post.error != null)
			{
				print( "There was an error posting the high score: " + hs_post.error );
			}else{
				string[] all = hs_post.text.Split("|"[0]);
				// The server sends ids separated by '|' with a trailing separator, and each id
				// without a ReadNotification key counts as unread; for '3|7|' with id 3 already
				// read, the badge shows 1.
				for(int i = 0; i < all.Length -1 ; i++){
					if(!PlayerPrefs.HasKey("ReadNotification"+all[i])){
						notnum ++;
					}
				}
				// notnum is reset after it is shown, so the next call counts from zero.
				if(notnum > 0){
					NotRead.text = notnum.ToString();
					NotReadNo.SetActive(true);
					notnum = 0;
				}else
				{
					NotReadNo.SetActive(false);
				}
			}
			ready = true;
		} 
	}


}
