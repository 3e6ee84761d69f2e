/*
 * Runs the front-end menu flow and a character customizer. The flow moves between a start screen,
 * numbered menu panels with matching titles, and a map, each shown through "UI Exit"/"UI Enter"
 * animations and fixed waits. WrapperChange, WrapperBack, WrapperMap and WrapperLoad start their
 * coroutines only while isChange is false, and Change, GoBack and ShowMap hold isChange true while
 * they run, so taps during a transition are dropped. actualMenu and lastMenu record where the
 * player is so GoBack can undo Change. Cycled hair, hair color, skin and cloth indices are stored
 * in PlayerPrefs by SaveCustom before the map opens or another scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ControlUI : MonoBehaviour {

	//StartScreen
	public Animator StartScreen;
	public Animator Menu;
	public Animator Map;
	
	public UIProgressBar		PB;
	public GameObject           Loading;
	public GameObject           Bar;
	
	public GameObject Settings;
	public GameObject Notify;
	public AudioSource SBot;
	
	public GameObject mapParticles;
	
	//Menu
	public GameObject[] menuParts;
	public GameObject[] Titles;
	public GameObject[] menu3DObjs;
	
	/// <summary>
	/// True while Change, GoBack or ShowMap runs; the guarded wrappers ignore calls while it is
	/// set.
	/// </summary>
	bool isChange;
	/// <summary>
	/// Index into menuParts and Titles of the visible panel; -1 means the start screen is up and 6
	/// means the map is open.
	/// </summary>
	public int actualMenu = -1;
	/// <summary>
	/// Panel that GoBack returns to from a submenu; Change sets it from actualMenu before
	/// switching.
	/// </summary>
	public int lastMenu;
	
	public GameObject backBtn;
	public GameObject continueBtn;
	
	//Knight
	public GameObject mAvatar;
	public GameObject fAvatar;
	public Renderer mRenderer;
	public Renderer fRenderer;
	
	
	public GameObject[] mCloth;
	public GameObject[] fCloth;
	/// <summary>
	/// Each option keeps an index and a count; the count is reloaded from the active gender's array
	/// whenever the avatar changes, but the index is kept.
	/// </summary>
	int indexCloth;
	int allCloth;
	
	public Color[] mSkinColor;
	public Color[] fSkinColor;
	int indexSkin;
	int allSkin;
	
	public GameObject[] mHair;
	public GameObject[] fHair;
	int indexHair;
	int allHair;
	
	public GameObject[] mHelmet;
	public GameObject[] fHelmet;
	
	public Color[] mHairColor;
	public Color[] fHairColor;
	int indexColorHair;
	int allColorHair;
	
	public Image btnM;
	public Image btnF;
	public Text textM;
	public Text textF;
	
	/// <summary>
	/// True while the male avatar is the selected one.
	/// </summary>
	public bool masc;
	
	public Color selColor;
	public Color unSelColor;
	
	public Color selColorT;
	public Color unSelColorT;

	public Image iconColect;
	public Sprite[] icons;

	public Image fade;

	public CanvasGroup gcLogin;

	/// <summary>
	/// The customizer starts as male, so the counts come from the male arrays.
	/// </summary>
	void Start () {
		masc = true;

		allCloth = mCloth.Length;
		allSkin = mSkinColor.Length;
		allHair = mHair.Length;
		allColorHair = mHairColor.Length;
	}

	/// <summary>
	/// When the "Tutorial" preference is "Yes", index 0 loads the tutorial_loading level instead of
	/// opening the customizer panel.
	/// </summary>
	public void WrapperChange(int ind){
		if(!isChange){
			if(PlayerPrefs.GetString("Tutorial") == "Yes" && ind == 0){
				StartCoroutine(LoadLevel("tutorial_loading"));
			}
			else{
				StartCoroutine(Change(ind));
			}
		}
	}
	
	public void WrapperBack(){
		if(!isChange){
			StartCoroutine(GoBack());
		}
	}
	
	/// <summary>
	/// SaveCustom runs first and also hides the active avatar before the map is shown.
	/// </summary>
	public void WrapperMap(bool s){
		if(!isChange){
			SaveCustom();
			StartCoroutine(ShowMap(s));
		}
	}

	public void WrapperLoad(string lvl){
		if(!isChange){
			SaveCustom();
			StartCoroutine(LoadLevel(lvl));
		}
	}

	/// <summary>
	/// Whatever sg is, each call flips masc, swaps which avatar is shown and reloads the four
	/// counts from the newly active gender's arrays.
	/// </summary>
	public void SetGenre(bool sg){
		if(!sg){
			if(masc){
				masc = false;
				mAvatar.SetActive(false);
				fAvatar.SetActive(true);
				allCloth = fCloth.Length;
				allSkin = fSkinColor.Length;
				allHair = fHair.Length;
				allColorHair = fHairColor.Length;

				textF.text = "Femenino";
			}
			else{
				masc = true;
				mAvatar.SetActive(true);
				fAvatar.SetActive(false);
				allCloth = mCloth.Length;
				allSkin = mSkinColor.Length;
				allHair = mHair.Length;
				allColorHair = mHairColor.Length;
				textF.text = "Masculino";
			}
		}
		else if(masc){
			masc = false;
			mAvatar.SetActive(false);
			fAvatar.SetActive(true);
			allCloth = fCloth.Length;
			allSkin = fSkinColor.Length;
			allHair = fHair.Length;
			allColorHair = fHairColor.Length;
			textF.text = "Femenino";
		}
		else{
			masc = true;
			mAvatar.SetActive(true);
			fAvatar.SetActive(false);
			allCloth = mCloth.Length;
			allSkin = mSkinColor.Length;
			allHair = mHair.Length;
			allColorHair = mHairColor.Length;	
			textF.text = "Masculino";
		}
	}
	
	/// <summary>
	/// Steps the index forward or back and wraps it; with allHair 3, forward from 2 gives 0 and
	/// back from 0 gives 2. The matching mesh is then shown in both the male and female hair
	/// arrays, so both avatars stay in step.
	/// </summary>
	public void SetHair(bool sh){
		if(sh){
			if(indexHair < allHair - 1){
				indexHair += 1;
			}
			else{
				indexHair = 0;
			}
		}
		else if(indexHair > 0){
			indexHair -= 1;
		}
		else{
			indexHair = allHair - 1;
		}
		
		for (int i = 0;i < mHair.Length; i++) {
			if(indexHair == i){
				mHair[i].SetActive(true);
			}
			else{
				mHair[i].SetActive(false);
			}
		}
		
		for (int i = 0;i < fHair.Length; i++) {
			if(indexHair == i){
				fHair[i].SetActive(true);
			}
			else{
				fHair[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Uses the same wrap-around as SetHair. The Length checks skip a gender whose palette is
	/// shorter than the index; with 5 male and 3 female colors, index 4 recolors only the male
	/// hair.
	/// </summary>
	public void SetColorHair(bool sch){
		if(sch){
			if(indexColorHair < allColorHair - 1){
				indexColorHair += 1;
			}
			else{
				indexColorHair = 0;
			}
		}
		else if(indexColorHair > 0){
			indexColorHair -= 1;
		}
		else{
			indexColorHair = allColorHair - 1;
		}
		
		if (indexColorHair < mHairColor.Length) {
			for (int i = 0;i < mHair.Length; i++) {
				mHair[i].GetComponent<Renderer>().material.color = mHairColor[indexColorHair];
			}
		}
		
		if (indexColorHair < fHairColor.Length) {
			for (int i = 0;i < fHair.Length; i++) {
				fHair[i].GetComponent<Renderer>().material.color = fHairColor[indexColorHair];
			}
		}
	}

	/// <summary>
	/// Same wrap-around as SetHair, applied to the two body renderers; each gender is recolored
	/// only if its skin palette reaches the index.
	/// </summary>
	public void SetSkin(bool ss){
		if(ss){
			if(indexSkin < allSkin - 1){
				indexSkin += 1;
			}
			else{
				indexSkin = 0;
			}
		}
		else if(indexSkin > 0){
			indexSkin -= 1;
		}
		else{
			indexSkin = allSkin - 1;
		}

		if (indexSkin < mSkinColor.Length) {
			mRenderer.material.color = mSkinColor[indexSkin];
		}
		
		if (indexSkin < fSkinColor.Length) {
			fRenderer.material.color = fSkinColor[indexSkin];
		}
	}

	/// <summary>
	/// The current cloth and helmet pair is hidden before the index moves, and the new pair is
	/// shown afterwards. mHelmet and fHelmet are indexed alongside mCloth and fCloth.
	/// </summary>
	public void SetCloth(bool sc){

		if (indexCloth < fCloth.Length) {
			fCloth[indexCloth].SetActive(false);
			fHelmet[indexCloth].SetActive(false);
		}

		if (indexCloth < mCloth.Length) {
			mCloth[indexCloth].SetActive(false);
			mHelmet[indexCloth].SetActive(false);
		}
	
		if(sc){
			if(indexCloth < allCloth - 1){
				indexCloth += 1;
			}
			else{
				indexCloth = 0;
			}
		}
		else if(indexCloth > 0){
			indexCloth -= 1;
		}
		else{
			indexCloth = allCloth - 1;
		}
		
		if (indexCloth < mCloth.Length) {
			mCloth[indexCloth].SetActive(true);
			mHelmet[indexCloth].SetActive(true);
		}

		if (indexCloth < fCloth.Length) {
			fCloth[indexCloth].SetActive(true);
			fHelmet[indexCloth].SetActive(true);
		}
	}

	/// <summary>
	/// Gender is taken from whichever avatar is active in the hierarchy; if neither is active, the
	/// "Genre" key is left as it was. The active avatar is hidden as part of saving.
	/// </summary>
	public void SaveCustom(){
		if(mAvatar.activeInHierarchy){
			PlayerPrefs.SetString("Genre", "Male");
			mAvatar.SetActive(false);
		}
		else if(fAvatar.activeInHierarchy){
			PlayerPrefs.SetString("Genre", "Female");
			fAvatar.SetActive(false);
		}
		PlayerPrefs.SetInt("Hair", indexHair);
		PlayerPrefs.SetInt("ColorHair", indexColorHair);
		PlayerPrefs.SetInt("Skin", indexSkin);
		PlayerPrefs.SetInt("Cloth", indexCloth);
		PlayerPrefs.SetString("Custom", "Ready");
	}




	/// <summary>
	/// Waits one second for the exit animation, then shows the loading UI and hands the level name
	/// to PB. Unlike the other transitions, it does not set isChange.
	/// </summary>
	IEnumerator LoadLevel(string lvl) {
		backBtn.SetActive(false);
		continueBtn.SetActive(false);
		
		Menu.Play("UI Exit", 0);
		yield return new WaitForSeconds(1f);
		Menu.gameObject.SetActive(false);
		Loading.SetActive(true);
		Bar.SetActive(true);
		PB.Loadingchap(lvl);
	}
	
	/// <summary>
	/// With s true, the menu is replaced by the map and actualMenu becomes 6. With s false, the map
	/// closes back to panel 1, and the avatar is restored from the saved "Genre": any value other
	/// than "Male" shows the female avatar.
	/// </summary>
	IEnumerator ShowMap(bool s) {
		isChange = true;
		backBtn.SetActive(false);
		continueBtn.SetActive(false);
		
		if(s){
			actualMenu = 6;
			Menu.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			Menu.gameObject.SetActive(false);
			Map.gameObject.SetActive(true);
			yield return new WaitForSeconds(1f);
			mapParticles.SetActive(true);
		}
		else{
			actualMenu = 1;
			Map.Play("UI Exit", 0);
			mapParticles.SetActive(false);
			yield return new WaitForSeconds(1f);
			Map.gameObject.SetActive(false);
			Menu.gameObject.SetActive(true);

			string genre = PlayerPrefs.GetString("Genre");

			if(genre == "Male"){
				mAvatar.SetActive(true);
				fAvatar.SetActive(false);
				allCloth = mCloth.Length;
				allSkin = mSkinColor.Length;
				allHair = mHair.Length;
				allColorHair = mHairColor.Length;
			}
			else {
				mAvatar.SetActive(false);
				fAvatar.SetActive(true);
				allCloth = fCloth.Length;
				allSkin = fSkinColor.Length;
				allHair = fHair.Length;
				allColorHair = fHairColor.Length;
			}

			yield return new WaitForSeconds(1f);
			continueBtn.SetActive(true);
		}
		
		// The back button returns on both paths, while continue appears only after coming back
		// from the map.
		backBtn.SetActive(true);
		isChange = false;
	}
	
	/// <summary>
	/// Index 2 and index 0 leave the start screen; 0 opens panel 1 as the customizer with the male
	/// avatar. Any other index swaps the current panel for panel ind, so actualMenu must already
	/// point at a valid panel.
	/// </summary>
	IEnumerator Change(int ind) {
		isChange = true;
		
		if(ind == 2){
			StartScreen.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			StartScreen.gameObject.SetActive(false);
			Menu.gameObject.SetActive(true);
			menuParts[ind].SetActive(true);
			Titles[ind].SetActive(true);
			
			actualMenu = ind;
			lastMenu = -1;
			
			yield return new WaitForSeconds(1f);
			backBtn.SetActive(true);
		}
		else if(ind == 0){
			// Index 0 is remapped to panel 1, so panel 0's own content is never shown from here.
			ind = 1;
			StartScreen.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			StartScreen.gameObject.SetActive(false);
			Menu.gameObject.SetActive(true);
			menuParts[ind].SetActive(true);
			Titles[ind].SetActive(true);
			
			actualMenu = ind;
			lastMenu = -1;
			
			yield return new WaitForSeconds(0.2f);
			backBtn.SetActive(true);
			
			mAvatar.SetActive(true);
			fAvatar.SetActive(false);
			
			allCloth = mCloth.Length;
			allSkin = mSkinColor.Length;
			allHair = mHair.Length;
			allColorHair = mHairColor.Length;
			
			continueBtn.SetActive(true);
		}
		else{
			backBtn.SetActive(false);
			continueBtn.SetActive(false);
			
			Menu.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			
			// Titles 6 and 7 are the alternate collection titles, so they are cleared along with
			// the current panel.
			menuParts[actualMenu].SetActive(false);
			Titles[actualMenu].SetActive(false);
			Titles[6].SetActive(false);
			Titles[7].SetActive(false);
			
			menuParts[ind].SetActive(true);
			Titles[ind].SetActive(true);
			//COLECCION

			if(ind == 4) {
				if(GetComponent<armorGallery>().isActive) {
					iconColect.sprite = icons[0];
				}
				if(GetComponent<shieldGallery>().isActive) {
					Titles[ind].SetActive(false);
					Titles[6].SetActive(true);
					iconColect.sprite = icons[1];
				}
				if(GetComponent<weaponGallery>().isActive) {
					Titles[ind].SetActive(false);
					Titles[7].SetActive(true);
					iconColect.sprite = icons[2];
				}
			}
			//COLECCION

			
			Menu.Play("UI Enter", 0);
			
			lastMenu = actualMenu;
			actualMenu = ind;
			
			yield return new WaitForSeconds(0.2f);
			backBtn.SetActive(true);
			
			// Entering panel 1 resets the customizer to the male avatar and its counts.
			if(ind == 1){
				mAvatar.SetActive(true);
				fAvatar.SetActive(false);
				
				allCloth = mCloth.Length;
				allSkin = mSkinColor.Length;
				allHair = mHair.Length;
				allColorHair = mHairColor.Length;
				
				continueBtn.SetActive(true);
			}
		}
		
		isChange = false;
	}
	
	/// <summary>
	/// Both avatars are hidden up front; they are shown again only on paths that reach panel 1 or
	/// the map's return.
	/// </summary>
	IEnumerator GoBack() {
		isChange = true;
		backBtn.SetActive(false);
		continueBtn.SetActive(false);
		mAvatar.SetActive(false);
		fAvatar.SetActive(false);

		// Panel 1 is treated as panel 0, so backing out of the customizer goes straight to the
		// start screen; the branch below then also clears panel 1.
		if(actualMenu == 1){
			actualMenu = 0;
		}
		
		if(actualMenu == 0 || actualMenu == 2){
			Menu.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			Menu.gameObject.SetActive(false);
			
			
			menuParts[actualMenu].SetActive(false);
			Titles[actualMenu].SetActive(false);
			Titles[6].SetActive(false);
			Titles[7].SetActive(false);
			
			if(actualMenu == 0){
				menuParts[1].SetActive(false);
				Titles[1].SetActive(false);
			}
			
			StartScreen.gameObject.SetActive(true);
			
			lastMenu = actualMenu;
			actualMenu = -1;
			yield return new WaitForSeconds(1f);			
		}
		else if(actualMenu == 6){
			yield return StartCoroutine(ShowMap(false));
		}
		else{
			Menu.Play("UI Exit", 0);
			yield return new WaitForSeconds(1f);
			
			menuParts[actualMenu].SetActive(false);
			Titles[actualMenu].SetActive(false);
			Titles[6].SetActive(false);
			Titles[7].SetActive(false);
			
			
			menuParts[lastMenu].SetActive(true);
			Titles[lastMenu].SetActive(true);
			
			Menu.Play("UI Enter", 0);
			
			// Only one step of history is kept, so after this assignment actualMenu and lastMenu
			// are equal unless the panel 3 rule below applies.
			actualMenu = lastMenu;
			
			// From panel 3, lastMenu becomes 2, so a chain 2 → 3 → 5 backs out as 5 → 3 → 2 →
			// start screen.
			if(actualMenu == 3){
				lastMenu = 2;
			}
			
			yield return new WaitForSeconds(0.2f);
			if(actualMenu != -1){
				backBtn.SetActive(true);
			}
			
			if(actualMenu == 1){
				continueBtn.SetActive(true);
			}
		}
		
		isChange = false;
	}

	public void settO (){
		Settings.SetActive(true);
	}
	public void settF (){
		Settings.SetActive(false);
	}
	public void MsjgO(){
		Notify.SetActive(true);
	}
	public void MsjgF(){
		Notify.SetActive(false);
	}

	/// <summary>
	/// Reloads the scene at build index 0.
	/// </summary>
	public void AvatarBack(){
		Application.LoadLevel(0);
	}

	public void WrapperNext(){
		StartCoroutine(Next());
	}

	IEnumerator Next() {
		loading.L.WrapperLoad("SelectLvl");
		yield return 0;
	}

	public void WrapperGarage(){
		StartCoroutine(NextGarage());
	}

	/// <summary>
	/// Saves the selectPlayer options, then starts the face capture and polls isTaking until the
	/// PNG is written. Only after that does SaveCustom hide the avatar and the Garage scene load.
	/// </summary>
	IEnumerator NextGarage() {
		selectPlayer.SP.SaveOpt();
		TakeAvatarFace.TAF.WrapperTakeFace();

		yield return new WaitForEndOfFrame();
		while(TakeAvatarFace.TAF.isTaking){
			yield return 0;
		}
			
		SaveCustom();
		loading.L.WrapperLoad("Garage");
		yield return 0;
	}

	public void WrapperBack2(){
		if(mAvatar)mAvatar.SetActive(false);
		if(fAvatar)fAvatar.SetActive(false);
		selectPlayer.SP.DesActive();
		StartCoroutine(Back());
	}

	IEnumerator Back() {
		loading.L.WrapperLoad("SelectLvl");
		yield return 0;
	}

	public void WrapperShowLogin(bool s){
		StartCoroutine(ShowLogin(s));
	}

	/// <summary>
	/// Fades gcLogin over 0.5 seconds: the object is enabled before the fade-in and disabled only
	/// after the fade-out ends. The Userdata call runs only when the referenced avatar object
	/// exists.
	/// </summary>
	IEnumerator ShowLogin(bool s){
		if(s){
			if(mAvatar)Userdata.UD.SetAvatar(true);
			gcLogin.gameObject.SetActive(true);
			StartCoroutine(SmoothFadeCG(0,1,0.5f,gcLogin));
			yield return new WaitForSeconds(0.5f);
		}
		else{
			if(mRenderer)Userdata.UD.SetAvatar(false);
			StartCoroutine(SmoothFadeCG(1,0,0.5f,gcLogin));
			yield return new WaitForSeconds(0.5f);
			gcLogin.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// t gains deltaTime/seconds each frame; at 60 fps with 0.5 seconds, that is about 0.033 per
	/// frame, or roughly 30 frames. SmoothStep clamps t, so the last pass sets alpha exactly to
	/// endpos.
	/// </summary>
	IEnumerator SmoothFade(float startpos, float endpos, float seconds, Image img){  
		float t = 0.0f;
		while(t <= 1.0f){
			t += Time.deltaTime/seconds ;
			Color temp = img.color;        
			temp.a = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0.0f,1.0f,t));       
			img.color = temp;             
			yield return 0;
		}    
	}
	
	/// <summary>
	/// Same timing as SmoothFade, but writes the CanvasGroup alpha, so all of the group's children
	/// fade together. It is public so other code can start it.
	/// </summary>
	public IEnumerator SmoothFadeCG(float startpos, float endpos, float seconds, CanvasGroup cg){  
		float t = 0.0f;
		while(t <= 1.0f){
			t += Time.deltaTime/seconds ;
			cg.alpha = Mathf.Lerp(startpos, endpos, Mathf.SmoothStep(0.0f,1.0f,t));       
			yield return 0;
		}    
	}

	public void playbot(){
		SBot.Play();
	}
}
