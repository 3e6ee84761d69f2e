/*
 * Runs one race's on-screen flow. Start freezes the player and AI cars, flies the camera in around
 * the player's car, plays the countdown, then releases the cars and starts a one-second race
 * clock. Other race code calls back through the static UIC reference, for example EndChargame when
 * a car finishes, AddPoints, WWayfade or the electrify effect. A podium finish records a medal in
 * PlayerPrefs, adds placement and time bonuses, saves the best score per difficulty and level, and
 * posts the score to a web service. Small lerp coroutines do most of the animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO; 

public class UIControl : MonoBehaviour {
	/// <summary>
	/// Static handle assigned in Awake; it points at the last UIControl that woke.
	/// </summary>
	public static UIControl UIC;

	/// <summary>
	/// Running score for this race; SavePoints writes it to PlayerPrefs and sendpointsUser posts
	/// it.
	/// </summary>
	public int points;
	public Text pointTex;
  public Text timeTxt;
	public Text WWay;
  public Text pos;
  public Text Lap;
  public int Laps;
  public GameObject ExitB;
  public Image finalTime;
  public Image finalpoints;
  public Image PodMSj;
  public Text PodPosTxt;
  public Text PodTroTxt;
  public Image PodPic;
  public float TimePod;
  public int Bronzepoints;
  public int Silverpoints;
	public int Goldpoints;
	/// <summary>
	/// Time bonus inputs read by EndChargame: mtimem is the target minute, stimem the target second
	/// within it, and maxpoinst the full bonus.
	/// </summary>
	public int maxpoinst;
	public int stimem;
	public int mtimem;
	public Text finalTimeText;
	

	private string URL = "http://www.scores.example/Nitro/pointsbyuser.php?";
	private string URLF = "http://www.scores.example/Nitro/pointsbyfbid.php?";
	private Texture2D load_s01_texture;

  private int sec = 0;
  private int min = 0;
  /// <summary>
  /// Keeps Timer looping while true; setting it false from outside stops the clock and triggers the
  /// Clock-mode best-time check.
  /// </summary>
  [HideInInspector]public bool runTime;
  public Text cdTxt;
  public string[] cd;
  public AudioSource cdSound;
  public AudioSource MusicS;

  public vehicleController VC;
  public AudioSource backSound;

  /// <summary>
  /// Indexed by medal index (0 bronze, 1 silver, 2 gold), the same index ShowPodM uses for Medals.
  /// </summary>
  public string[] PodTextpos = new string[0];
  public string[] PodTextTro = new string[0];

  public Text[] times = new Text[0];
  public Image[] pics = new Image[0];
  public Sprite[] picsch = new Sprite[0];

  public GameObject[] fields = new GameObject[0];

  public Image ranking;

  public Transform cam;
  /// <summary>
  /// Temporary parent created in Start so the intro orbit can rotate the parent while SmoothMove
  /// slides the camera's local position independently.
  /// </summary>
  private Transform auxCam;
  
  public CarAI[] Car1 = new CarAI[7];

  /// <summary>
  /// One-shot flag: the next Timer tick copies the clock text into finalTimeText and clears it.
  /// </summary>
  public bool CarRunTime;
  public Image fade;
  public Image electrify;
  public AudioSource endSound;

  public Sprite[] Medals = new Sprite[0];
  public AudioSource intro;
	
  /// <summary>
  /// Guard that keeps WWayfade from starting a second fade while one is running.
  /// </summary>
  public bool readyw;

  public Text name;
  public Text posp;
  public Text pointst;
  public GameObject Medal;
  public GameObject Pic;
  public GameObject fTimeNextBtn;
  public GameObject fTimeAgainBtn;
  public GameObject fTimeExitBtn;

  /// <summary>
  /// Runs before Start, so UIC is already set by the time other components' Start methods may use
  /// it.
  /// </summary>
  void Awake () {
		if(PlayerPrefs.HasKey("Points")){
		}
		name.text = PlayerPrefs.GetString("Name");
		UIC = this;
		readyw = true;
	}

  /// <summary>
  /// The intro takes about 1 + 3.25 + 4.7 seconds before the cars are released. The 4.7 second wait
  /// covers Countdown's 0.1 second delay plus one second per cd entry; with four entries the
  /// countdown ends at 4.1 seconds, before the release.
  /// </summary>
  IEnumerator Start () {

    fade.gameObject.SetActive(true);
    pointTex.text = points.ToString();

		StartCoroutine(FaceAvatar());

    // In Practice mode the AI cars are left untouched, both here and when movement is enabled
    // again.
    VC.CanMove = false;
	if(PlayerPrefs.GetString("GameMode") != "Practice") { 
		for(int i=0; i<Car1.Length; i++) {
			Car1[i].canmove = false;
		}
	}

    yield return new WaitForSeconds(1f);

    // Camera movement --------------
    cam.GetComponent<CarCam>().enabled = false;

    // Create temp transform
    auxCam = new GameObject("TempCam").transform;
    // TempCam copies the camera's current local pose, so parenting the camera under it leaves the
    // view unchanged.
    auxCam.parent = cam.parent;
    auxCam.localPosition = cam.localPosition;
    auxCam.localRotation = cam.localRotation;

    cam.parent = auxCam;

    Vector3 finalPos = cam.localPosition;
    // Shifts the camera seven units along its own right axis; SmoothMove later brings it back to
    // finalPos.
    cam.localPosition -= cam.right*7;

    Transform point = cam.GetComponent<CarCam>().carObj.transform;
    // A rotateTime of zero makes rate infinite, so the first frame applies the whole 200 degrees
    // at once. With the later 160 degree sweep, the camera completes a full 360 degree orbit
    // around the car.
    StartCoroutine(RotateObject(point.position, Vector3.up, 200f, 0f));

    StartCoroutine(SmoothFade(1f, 0f, 1f, fade));

    intro.Play();

    yield return new WaitForSeconds(0.25f);

    StartCoroutine(SmoothMove(cam.localPosition, finalPos, 3f));

    // Runs alongside SmoothMove for the same three seconds, so the slide back and the orbit finish
    // together.
    StartCoroutine(RotateObject(point.position, Vector3.up, 160f, 3f));
    // ---------

    yield return new WaitForSeconds(3f);

    fade.gameObject.SetActive(false);

    // Detaches the camera before CarCam is re-enabled; the TempCam object itself stays in the
    // scene.
    cam.parent = null;
    cam.GetComponent<CarCam>().enabled = true;

    StartCoroutine(Countdown());

    yield return new WaitForSeconds(4.7f);

    backSound.Play();

    VC.CanMove = true;
	if(PlayerPrefs.GetString("GameMode") != "Practice"){
		for(int i=0; i<Car1.Length; i++) {
			Car1[i].canmove = true;
		}
	}
    // The clock starts only once the cars can move, so the displayed time measures driving time.
    StartCoroutine(Timer());
  }

  void Update () {
	if (Input.GetKeyDown(KeyCode.Escape))
	    {
	        Application.Quit();
	        
	    }

    // Refreshes the race position every frame from the player vehicle.
    pos.text = VC.CP.poscar.ToString(); 
  }

	public void WrapperPlayAgain(){
		Application.LoadLevel("epica_menu_ui");
	}

  public void WrapperNext(){
    StartCoroutine(Next());
  }

  /// <summary>
  /// Result panels are shown in a chain. finalTime shrinks away over half a second, then
  /// finalpoints grows in; NextS does the same from finalpoints to ranking.
  /// </summary>
  IEnumerator Next(){
    StartCoroutine(SmoothSize(Vector3.one, Vector3.zero, 0.5f, finalTime.rectTransform));
    yield return new WaitForSeconds(0.5f);

    
    finalTime.gameObject.SetActive(false);
    finalpoints.gameObject.SetActive(true);
    StartCoroutine(SmoothSize(Vector3.zero, Vector3.one, 0.5f, finalpoints.rectTransform));
  }

  public void WrapperNextS(){
    StartCoroutine(NextS());
  }

  IEnumerator NextS(){
    StartCoroutine(SmoothSize(Vector3.one, Vector3.zero, 0.5f, finalpoints.rectTransform));
    yield return new WaitForSeconds(0.5f);

    
    finalpoints.gameObject.SetActive(false);
    ranking.gameObject.SetActive(true);
    StartCoroutine(SmoothSize(Vector3.zero, Vector3.one, 0.5f, ranking.rectTransform));
  }

  /// <summary>
  /// Each cd entry is shown for one second with a grow-in animation, and the music starts looping
  /// after the last one.
  /// </summary>
  IEnumerator Countdown () {
    cdSound.Play();

    yield return new WaitForSeconds(0.1f);

    cdTxt.gameObject.SetActive(true);
    for(int i = 0; i < cd.Length; i++) {
      cdTxt.text = cd[i];
      StartCoroutine(SmoothSize(Vector3.zero, Vector3.one, 1f, cdTxt.rectTransform));
      yield return new WaitForSeconds(1f);
    }

    MusicS.Play();
    MusicS.loop = true;

    cdTxt.gameObject.SetActive(false);

    
  }

  IEnumerator Timer () {
    sec = 0;
    min = 0;
    runTime = true; 
    // The loop counter is the elapsed whole seconds. For example, at i = 125, min = 2 and sec = 5,
    // shown as 02:05. Minutes are not capped at 59.
    for(int i = 0; runTime; i++) {
      
      sec = i%60;
      min = i/60;

      timeTxt.text = min.ToString("00")+":"+sec.ToString("00");
      // CarRunTime is set by ShowPodM or EndChargame, so the final time copied is the value at the
      // next tick after the finish.
      if(CarRunTime) {
        finalTimeText.text = timeTxt.text;
        CarRunTime = false;
      }


      yield return new WaitForSeconds(1f);
    }

    // After the clock stops, and only in Clock mode, the time becomes the best time if none is
    // stored, if it has fewer minutes, or if it ties the minutes with fewer seconds.
    if(PlayerPrefs.GetString("GameMode") == "Clock") {
      if(PlayerPrefs.HasKey("BeastTimeM")) {
        int bestM = PlayerPrefs.GetInt("BeastTimeM");
        if(min < bestM || (min == bestM && sec < PlayerPrefs.GetInt("BeastTimeS"))) {
          PlayerPrefs.SetInt("BeastTimeM", min);
          PlayerPrefs.SetInt("BeastTimeS", sec);
        }
      }
      else {
        PlayerPrefs.SetInt("BeastTimeM", min);
        PlayerPrefs.SetInt("BeastTimeS", sec);
      }
    }
  }

  public void WrapperExitGame () {
    StartCoroutine(ExitGame());
  }

  /// <summary>
  /// Fades the full-screen image to opaque over half a second before loading the scene, so the
  /// switch is hidden. Again does the same but reloads the current scene.
  /// </summary>
  IEnumerator ExitGame () {
    fade.gameObject.SetActive(true);
    StartCoroutine(SmoothFade(0, 1, 0.5f, fade));
	
    yield return new WaitForSeconds(0.5f);
    Application.LoadLevel("epica_menu_UI");
    
  }

  public void WrapperAgain () {
    StartCoroutine(Again());
  }

  IEnumerator Again () {
    fade.gameObject.SetActive(true);
    StartCoroutine(SmoothFade(0, 1, 0.5f, fade));

    yield return new WaitForSeconds(0.5f);
    Application.LoadLevel(Application.loadedLevelName);
  }

  /// <summary>
  /// The two end wrappers differ in which result buttons they show; the clock version also relabels
  /// the position field and copies the clock text directly.
  /// </summary>
  public void WrapperEndGame () {

    fTimeNextBtn.SetActive(true);
    fTimeAgainBtn.SetActive(false);
    fTimeExitBtn.SetActive(false);
    StartCoroutine(Endgame());
  }

  public void WrapperEndClock() {
    posp.text = "Tiempo";
    finalTimeText.text = timeTxt.text;

    fTimeNextBtn.SetActive(false);
    fTimeAgainBtn.SetActive(true);
    fTimeExitBtn.SetActive(true);

    StartCoroutine(Endgame());
  }

  /// <summary>
  /// Plays the audio on an object named "Croc Meta" if one exists, then grows the final time panel
  /// in.
  /// </summary>
  IEnumerator Endgame () {
    if(GameObject.Find("Croc Meta")) {
      GameObject.Find("Croc Meta").GetComponent<AudioSource>().Play();
    }
    finalTime.gameObject.SetActive(true);
    StartCoroutine(SmoothSize(Vector3.zero, Vector3.one, 0.5f, finalTime.rectTransform));
    yield return new WaitForSeconds(10f);
  }

	/// <summary>
	/// Waits for end of frame before reading Screen.width. The avatar sprite edge is a fourteenth
	/// of screen width, e.g. 100 pixels on a 1400 pixel wide screen.
	/// </summary>
	IEnumerator FaceAvatar () {
			yield return new WaitForEndOfFrame();
			int size = Screen.width/14;
			string path = System.IO.Path.Combine(Application.persistentDataPath.ToString(), "AvatarFace.png"); 
			byte[] bytesRead = File.ReadAllBytes(path);
			Texture2D myTexture = new Texture2D(size, size);
				// LoadImage resizes the texture to the PNG's own dimensions; the sprite then takes
				// a size by size square from its lower-left corner.
				myTexture.LoadImage( bytesRead );
				yield return new WaitForEndOfFrame();
				Pic.GetComponent<Image>().sprite = Sprite.Create(myTexture, new Rect(0,0,size, size), new Vector2(0f, 0f) );

	}

	public void WrapperElectrifyEffect () {
		StartCoroutine(ElectrifyEffect());
	}

	/// <summary>
	/// The overlay starts fully visible, fades out over two seconds, then is hidden.
	/// </summary>
	IEnumerator ElectrifyEffect () {
		electrify.gameObject.SetActive(true);
		StartCoroutine(SmoothFade(1f, 0f, 2f, electrify));
		yield return new WaitForSeconds(2f);
		electrify.gameObject.SetActive(false);
	}

	/// <summary>
	/// Adds p to the running score and refreshes the on-screen counter at once.
	/// </summary>
	public void AddPoints (int p) {
		points += p;
		pointTex.text = points.ToString();
	}

  /// <summary>
  /// Splits the total rotation into per-frame increments, each the change in a smoothstep curve.
  /// The orbit eases in and out, and the increments sum to rotateAmount.
  /// </summary>
  IEnumerator RotateObject(Vector3 point, Vector3 axis, float rotateAmount, float rotateTime) {
    float step = 0.0f;
    float rate = 1.0f/rotateTime;
    float smoothStep = 0.0f;
    float lastStep = 0.0f;
    while(step < 1.0f) {
        step += Time.deltaTime * rate;
        smoothStep = Mathf.SmoothStep(0.0f, 1.0f, step);

        // Rotates the parent, not the camera, leaving the camera's local offset free for
        // SmoothMove.
        auxCam.RotateAround(point, axis, rotateAmount*(smoothStep-lastStep) );

        lastStep = smoothStep;
        yield return 0;
    }

    // When the last frame pushes step past 1, the remaining share is applied. Because
    // Mathf.SmoothStep clamps at 1, this tops the total up to exactly rotateAmount.
    if(step > 1.0f) {
      auxCam.RotateAround(point, axis, rotateAmount*(1.0f-lastStep) );
    }
  }

  /// <summary>
  /// The lerp helpers share one pattern. t advances by deltaTime divided by seconds, and the loop
  /// runs one frame past t = 1, where SmoothStep clamps so the target is hit exactly. For seconds =
  /// 0.5 at 60 frames per second this takes about 31 frames.
  /// </summary>
  public IEnumerator SmoothSize (Vector3 startpos, Vector3 endpos, float seconds, RectTransform rt) { //ui
    float t= 0.0f;
    while(t <= 1.0){
      t += Time.deltaTime/seconds;
      rt.localScale = Vector3.Lerp(startpos,endpos,Mathf.SmoothStep(0f,1f,t));
      yield return 0;
    }
  }

  public IEnumerator SmoothMove (Vector3 startpos, Vector3 endpos, float seconds) {
    float t= 0.0f;
    while(t <= 1.0){
      t += Time.deltaTime/seconds;
      cam.localPosition = Vector3.Lerp(startpos,endpos,Mathf.SmoothStep(0f,1f,t));
      yield return 0;
    }
  }

  /// <summary>
  /// Changes only the alpha channel, keeping the image's colour. SmoothFadeT does the same for
  /// Text, and SmoothFadeCG for a whole CanvasGroup.
  /// </summary>
  public IEnumerator SmoothFade (float startpos, float endpos, float seconds, Image img) { //ui
    float t= 0.0f;
    while(t <= 1.0){
      t += Time.deltaTime/seconds;
      Color temp = img.color;
      temp.a = Mathf.Lerp(startpos,endpos,Mathf.SmoothStep(0f,1f,t));
      img.color = temp;
      yield return 0;
    }
  }
  public IEnumerator SmoothFadeT (float startpos, float endpos, float seconds, Text img) { //ui
    float t= 0.0f;
    while(t <= 1.0){
      t += Time.deltaTime/seconds;
      Color temp = img.color;
      temp.a = Mathf.Lerp(startpos,endpos,Mathf.SmoothStep(0f,1f,t));
      img.color = temp;
      yield return 0;
    }
  }

  public IEnumerator SmoothFadeCG (float startpos, float endpos, float seconds, CanvasGroup cg) { //ui
    float t= 0.0f;
    while(t <= 1.0){
      t += Time.deltaTime/seconds;
      cg.alpha = Mathf.Lerp(startpos,endpos,Mathf.SmoothStep(0f,1f,t));
      yield return 0;
    }
  }
    
	/// <summary>
	/// Reads an image file into a texture and shows a fixed 61 by 61 region from its lower-left
	/// corner on the avatar.
	/// </summary>
	void LoadTextureToFile (string filename) {
		byte[] bytesRead = File.ReadAllBytes(filename);
		load_s01_texture = new Texture2D(1,1);
		load_s01_texture.LoadImage(bytesRead);
		Image avatar = Pic.GetComponent<Image>();
		avatar.sprite = Sprite.Create(load_s01_texture,new Rect(0,0,61,61), new Vector2(0.0f, 0.0f) );
		
	}

  /// <summary>
  /// Wrong-way notice fades in for half a second and out for half a second. Calls made while one is
  /// running end at once without effect.
  /// </summary>
  public IEnumerator WWayfade () { //ui
	if(readyw){ readyw = false;
		    	WWay.gameObject.SetActive(true);
			    StartCoroutine(SmoothFadeT(0f, 1f, 0.5f, WWay));
		      	yield return new WaitForSeconds(0.5f);
			    StartCoroutine(SmoothFadeT(1f, 0f, 0.5f, WWay));
		      	yield return new WaitForSeconds(0.5f);
			    WWay.gameObject.SetActive(false);
		   		readyw = true;
	}
    yield return 0;
  }

  public void Exitnormalmode(){
	Application.LoadLevel(0);
  }

  /// <summary>
  /// pos is the finishing index into pics, times and fields, and chart picks the sprite from
  /// picsch. Medals and scoring apply only when chart is 7.
  /// </summary>
  public void EndChargame(int pos, int chart){
	    pics [pos].sprite = picsch [chart];
  		times[pos].text = timeTxt.text;
	    fields[pos].SetActive(true);

	    if(chart == 7){  posp.text = "Tiempo"; }

	    // First place records Gold for the current level under a key chosen by difficulty.
	    // Difficulties other than easy, medium or hard record nothing.
	    if (pos==0 && chart == 7) { 
	    	string Levels = PlayerPrefs.GetString ("Level");
    		string Difficultys = PlayerPrefs.GetString ("Difficulty");
    		if(Difficultys == "easy"){ PlayerPrefs.SetString("M_Easy"+Levels, "Gold");
    		}else if(Difficultys == "medium"){ PlayerPrefs.SetString("M_Medium"+Levels, "Gold");
    		}else if(Difficultys == "hard"){ PlayerPrefs.SetString("M_Hard"+Levels, "Gold"); };

	    	Medal.GetComponent<Image>().sprite = Medals[2];
	    	Medal.SetActive(true);
	      	StartCoroutine(ShowPodM(2));
		    points = points + Goldpoints;

			// Time bonus from the last Timer tick. With mtimem 1, stimem 30 and maxpoinst 1000:
			// 0:55 and 1:30 get 1000, 1:32 gets 800, 1:35 gets 700, 1:38 gets 600. 1:40, or any
			// time past minute 1, gets nothing.
			if(min < mtimem){ points = points + maxpoinst;}
			if(min==mtimem) {
			  if (sec <= stimem) { points = points + maxpoinst; }
			  else if (sec <= stimem +3 && sec > stimem) { points = points + maxpoinst -200; }
			  else if (sec <= stimem +6 && sec > stimem +3) { points = points + maxpoinst -300; }
			  else if (sec <= stimem +9 && sec > stimem +6) { points = points + maxpoinst -400; }
			}


			SavePoints ();

	    } else if (pos==1 && chart == 7) { 
	    	string Levels = PlayerPrefs.GetString ("Level");
    		string Difficultys = PlayerPrefs.GetString ("Difficulty");

    		if(Difficultys == "easy"){ PlayerPrefs.SetString("M_Easy"+Levels, "Silver");
    		}else if(Difficultys == "medium"){ PlayerPrefs.SetString("M_Medium"+Levels, "Silver");
    		}else if(Difficultys == "hard"){ PlayerPrefs.SetString("M_Hard"+Levels, "Silver"); };

	    	Medal.GetComponent<Image>().sprite = Medals[1];
	    	Medal.SetActive(true);
		  StartCoroutine(ShowPodM(1));
		    points = points + Silverpoints;

			if(min < mtimem){ points = points + maxpoinst;}
			if(min==mtimem) {
			  if (sec <= stimem) { points = points + maxpoinst; }
			  else if (sec <= stimem +3 && sec > stimem) { points = points + maxpoinst -200; }
			  else if (sec <= stimem +6 && sec > stimem +3) { points = points + maxpoinst -300; }
			  else if (sec <= stimem +9 && sec > stimem +6) { points = points + maxpoinst -400; }
			}

		    SavePoints ();

	    } else if (pos==2 && chart == 7) { 
	    	string Levels = PlayerPrefs.GetString ("Level");
    		string Difficultys = PlayerPrefs.GetString ("Difficulty");

    		if(Difficultys == "easy"){ PlayerPrefs.SetString("M_Easy"+Levels, "Bronze");
    		}else if(Difficultys == "medium"){ PlayerPrefs.SetString("M_Medium"+Levels, "Bronze");
    		}else if(Difficultys == "hard"){ PlayerPrefs.SetString("M_Hard"+Levels, "Bronze"); };

	    	Medal.GetComponent<Image>().sprite = Medals[0];
	    	Medal.SetActive(true);
      		StartCoroutine(ShowPodM(0));
		    points = points + Bronzepoints;

			if(min < mtimem){ points = points + maxpoinst;}
			if(min==mtimem) {
			  if (sec <= stimem) { points = points + maxpoinst; }
			  else if (sec <= stimem +3 && sec > stimem) { points = points + maxpoinst -200; }
			  else if (sec <= stimem +6 && sec > stimem +3) { points = points + maxpoinst -300; }
			  else if (sec <= stimem +9 && sec > stimem +6) { points = points + maxpoinst -400; }
			}

		    SavePoints ();

	    } else if (pos > 2 && chart == 7) {
		    // Off the podium there is no medal or bonus, but the score is still saved and the end
		    // panel is shown straight away.
		    CarRunTime = true;
		    SavePoints ();
		    WrapperEndGame ();
	    }



  }

  /// <summary>
  /// Each level's best score is stored under the difficulty followed by the level, and the overall
  /// total in "Points" counts that best only once.
  /// </summary>
  void SavePoints () {
		string levels = PlayerPrefs.GetString ("Level");
		string difficultys = PlayerPrefs.GetString ("Difficulty");
		int eps = PlayerPrefs.GetInt (difficultys + "" + levels);

		pointst.text = points.ToString ();
		// The score is posted whether or not it beats the stored best.
		StartCoroutine(sendpointsUser());
		// No stored best yet (a stored 0 counts the same): the whole score is added to the total.
		if (eps == 0) {
			int p = PlayerPrefs.GetInt ("Points");
			p = p + points;
			PlayerPrefs.SetInt (difficultys + "" + levels + "", points);
			PlayerPrefs.SetInt ("Points", p);
		} else if (points > eps) {
			int p = PlayerPrefs.GetInt ("Points");
			// A better score replaces the old best in the total; e.g. total 2000, old best 500 and
			// new score 800 give 2300. A lower or equal score changes nothing.
			p = p - eps;
			p = p + points;
			PlayerPrefs.SetInt (difficultys + "" + levels + "", points);
			PlayerPrefs.SetInt ("Points", p);
		}
  }

  /// <summary>
  /// Grows in the podium banner for index i, holds it TimePod seconds, shrinks it away, then moves
  /// on to the end result panel.
  /// </summary>
  IEnumerator ShowPodM (int i) {
    // Marks the finish so Timer copies the final time on its next tick.
    CarRunTime = true;

    endSound.Play();
    
    PodPosTxt.text = PodTextpos[i];
    PodTroTxt.text = PodTextTro[i];
    PodPic.sprite = Medals[i];
    PodMSj.gameObject.SetActive(true);

    StartCoroutine(SmoothSize(Vector3.zero, Vector3.one, 0.5f, PodMSj.rectTransform));


    yield return new WaitForSeconds(TimePod);

    StartCoroutine(SmoothSize(Vector3.one, Vector3.zero, 0.5f, PodMSj.rectTransform));
    yield return new WaitForSeconds(0.5f);

    PodMSj.gameObject.SetActive(false);
    WrapperEndGame();
    
  }

	/// <summary>
	/// Sends the score as a GET request after a one-second delay, with the user name URL-escaped.
	/// On failure, only a log entry is written.
	/// </summary>
	IEnumerator sendpointsUser()  { //User REST
		yield return new WaitForSeconds(1f);
		string post_url = URL + "user=" + WWW.EscapeURL(PlayerPrefs.GetString("User")) + "&point=" + points;
		// Post the URL to the site and create a download object to get the result.
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done 
		if (hs_post.error != null) {
			Debug.Log("Error");
		}
	}

}
