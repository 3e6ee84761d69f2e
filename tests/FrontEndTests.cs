/*
 * Runs the front-end menu components through scripted frames and checks the scene state and saved
 * prefs they leave behind. Tests create objects with Make, then call Wire to fill the public
 * fields still unset, the way a scene's inspector links would. The Menu, Levels and Garage helpers
 * set the few links a test depends on before Wire runs, so Wire keeps them. Results are read back
 * in three ways: PlayerPrefs joined into one string by Prefs, level changes through LoadedAfter,
 * and object active flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menus, the garage and the front end.</summary>
public class FrontEndTests : SceneTest
{
	// Fills the inspector fields left null or empty, as a scene would: hidden objects, engine components,
	// names, colors, serializable classes, and n-item lists of them (hidden lists stay empty).
	internal static T Wire<T>(T o, Transform at, int n = 3)
	{
		// GetFields with no flags returns only public fields. Color and other value-type fields
		// are skipped here and reach Part only as list or array items.
		foreach (var f in o.GetType().GetFields())
		{
			// e is the item type: the element of an array, or the first type argument of a generic
			// such as List<GameObject>. When e is null the field holds a single value.
			Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
			var v = f.GetValue(o);
			// A field counts as unset when it is null, an empty string or an empty collection.
			// Anything already set is kept, so links a helper assigns before calling Wire survive
			// it.
			if (f.IsStatic || t.IsValueType || !(v == null || v as string == "" || v is System.Collections.ICollection c && c.Count == 0)) continue;
			if (e == null) { f.SetValue(o, Part(t, f.Name, at, 0)); continue; }
			// Lists marked HideInInspector get no items and others get n items. For example, n 8
			// gives the ControlUI menuParts0 to menuParts7.
			var items = Array.CreateInstance(e, f.IsDefined(typeof(HideInInspector)) ? 0 : n);
			for (int i = 0; i < items.Length; i++) items.SetValue(Part(e, f.Name + i, at, i), i);
			// An array is stored as built. A generic field is constructed from the array, which
			// for List<T> copies the items in.
			f.SetValue(o, t.IsArray ? items : Activator.CreateInstance(t, items));
		}
		return o;
	}

	/// <summary>
	/// Type checks run in order. Color comes before the value-type case so list colors differ by
	/// index (item 3 has red 0.3). Transform comes before the component case so it gets its own new
	/// object. Engine components are added to a new object named after the field, while other
	/// components come back null for the test to set. Serializable classes are created and wired in
	/// turn with three-item lists.
	/// </summary>
	static object Part(Type t, string name, Transform at, int i) =>
		t == typeof(GameObject) ? Hidden(name, at)
		: t == typeof(string) ? name
		: t == typeof(Color) ? new Color(i / 10f, 1, 1)
		: t.IsValueType ? Activator.CreateInstance(t)
		: t == typeof(Texture2D) ? new Texture2D(1, 1)
		: t == typeof(Sprite) ? Sprite.Create(null, new Rect(), Vector2.zero)
		: t == typeof(Transform) ? Make(name, at).transform
		: typeof(Component).IsAssignableFrom(t) ? (t.Namespace?.StartsWith("UnityEngine") == true ? Make(name, at, t).GetComponent(t) : null)
		: t.IsDefined(typeof(SerializableAttribute), false) ? Wire(Activator.CreateInstance(t), at) : null;

	/// <summary>
	/// Linked GameObjects start inactive, so a test can see the code switch them on.
	/// </summary>
	static GameObject Hidden(string name, Transform at) { var g = Make(name, at); g.SetActive(false); return g; }

	/// <summary>
	/// Tests whose buttons change scene create this loader first, and the loader test keeps the one
	/// returned.
	/// </summary>
	internal static loading Loader() { var l = Wire(Make<loading>(), null); l.panelcg.gameObject.SetActive(false); return l; }

	/// <summary>
	/// An empty result means no level has loaded yet, which the polling loops rely on.
	/// </summary>
	internal static string LoadedAfter(float seconds) { Host.Run(seconds); return Application.loadedLevelName; }

	/// <summary>
	/// A key that exists but reads empty as a string is read as an int instead, and a missing key
	/// gives an empty string. For example, Genre saved as Male and Hair as int 7 give Male|7.
	/// </summary>
	static string Prefs(params string[] keys) => string.Join("|", keys.Select(k => PlayerPrefs.HasKey(k) && PlayerPrefs.GetString(k) == "" ? PlayerPrefs.GetInt(k).ToString() : PlayerPrefs.GetString(k)));

	// A click at a GUI point (origin top-left), in the next frame.
	static void Tap(float x, float y) { Host.Click(new Vector2(x, Screen.height - y)); Host.Step(); }

	/// <summary>
	/// Tests delete this file first, so its existence and its size reflect their own run.
	/// </summary>
	static readonly string Face = Path.Combine(Application.persistentDataPath, "AvatarFace.png");

	/// <summary>
	/// The progress bar is assigned before Wire, so Bar stays that bar's own object and not a
	/// separate hidden one. Lists get eight items, so indexes such as mHair[7] and Titles[6] exist.
	/// </summary>
	static ControlUI Menu()
	{
		var ui = Make<ControlUI>();
		ui.PB = Wire(Make<UIProgressBar>("Bar", ui.transform), null);
		ui.Bar = ui.PB.gameObject;
		ui.Bar.SetActive(false);
		Wire(ui, ui.transform, 8);
		ui.Menu.gameObject.SetActive(false);
		ui.Map.gameObject.SetActive(false);
		// Each hair gets a Renderer so its material color can be checked after SetColorHair.
		foreach (var h in ui.mHair.Concat(ui.fHair)) h.AddComponent<Renderer>();
		ui.gameObject.AddComponent<armorGallery>();
		// Wiring with n 0 leaves the galleries' unset lists empty.
		Wire(ui.gameObject.AddComponent<shieldGallery>(), ui.transform, 0);
		Wire(ui.gameObject.AddComponent<weaponGallery>(), ui.transform, 0);
		Wire(Make<Userdata>(), null);
		// One frame lets Start run before a test acts.
		Host.Step();
		return ui;
	}

	[Fact]
	public void MenusGoFromTheStartScreenSwapPartsAndTitlesAndGoBack()
	{
		var ui = Menu();
		// Opening is given 1.3 s, while returning to the start screen is given 2.1 s.
		ui.WrapperChange(0);
		Host.Run(1.3f);
		Assert.False(ui.StartScreen.gameObject.activeSelf || ui.fAvatar.activeSelf);
		Assert.True(ui.menuParts[1].activeSelf && ui.Titles[1].activeSelf && ui.mAvatar.activeSelf && ui.continueBtn.activeSelf);
		ui.WrapperBack();
		Host.Run(2.1f);
		Assert.True(ui.StartScreen.gameObject.activeSelf && !ui.menuParts[1].activeSelf && !ui.mAvatar.activeSelf);
		ui.WrapperChange(2);
		Host.Run(2.1f);
		Assert.True(ui.menuParts[2].activeSelf && ui.Titles[2].activeSelf && !ui.StartScreen.gameObject.activeSelf);
		// With the shield gallery on, collection part 4 shows title 6 and icon 1, not title 4.
		ui.GetComponent<shieldGallery>().SetActive(true);
		ui.WrapperChange(4); // the collection, of shields
		Host.Run(1.3f);
		Assert.True(ui.menuParts[4].activeSelf && ui.Titles[6].activeSelf && !ui.Titles[4].activeSelf && !ui.menuParts[2].activeSelf);
		Assert.Same(ui.icons[1], ui.iconColect.sprite);
		ui.WrapperBack();
		Host.Run(1.3f);
		Assert.True(ui.menuParts[2].activeSelf && !ui.menuParts[4].activeSelf && !ui.Titles[6].activeSelf);
		ui.WrapperBack();
		Host.Run(2.1f);
		Assert.True(ui.StartScreen.gameObject.activeSelf && !ui.Menu.gameObject.activeSelf && !ui.menuParts[2].activeSelf);
	}

	[Fact]
	public void StartWithTheTutorialLoadsItThroughTheProgressBar()
	{
		// With Tutorial set to Yes, starting leads to the tutorial loading level instead of
		// staying on menu part 1.
		PlayerPrefs.SetString("Tutorial", "Yes");
		var ui = Menu();
		ui.WrapperChange(0);
		var fill = new List<float>();
		// Up to 90 frames are stepped, recording the bar's fill each frame it is visible. The
		// record rises 0, 0.25, 0.5, 0.75, and the level loads after that.
		for (int i = 0; i < 90 && Application.loadedLevelName == ""; i++) { Host.Step(); if (ui.Bar.activeSelf) fill.Add(ui.PB.fill.fillAmount); }
		Assert.Equal("tutorial_loading", Application.loadedLevelName);
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, fill);
		Assert.True(ui.Loading.activeSelf && !ui.menuParts[1].activeSelf);
	}

	[Fact]
	public void CustomChoicesCycleWithWrapAroundAndAreSaved()
	{
		var ui = Menu();
		// The female lists are cut below the male ones. The later steps therefore show male cloth
		// reaching index 3 while neither of the two female clothes turns on.
		ui.fCloth = ui.fCloth[..2]; ui.fHelmet = ui.fHelmet[..2]; ui.fHairColor = ui.fHairColor[..1]; // fewer female choices
		ui.SetGenre(true);
		Assert.True(ui.fAvatar.activeSelf && !ui.mAvatar.activeSelf && ui.textF.text == "Femenino");
		ui.SetGenre(false);
		Assert.True(ui.mAvatar.activeSelf && !ui.fAvatar.activeSelf);
		ui.SetHair(false); // 0 -> the last
		// Of the eight hairs, only the last may be active after stepping back from 0.
		Assert.Equal(new[] { 7 }, Enumerable.Range(0, 8).Where(i => ui.mHair[i].activeSelf));
		ui.SetColorHair(true);
		Assert.Equal(ui.mHairColor[1], ui.mHair[7].GetComponent<Renderer>().material.color);
		ui.SetSkin(false);
		Assert.Equal(ui.mSkinColor[7], ui.mRenderer.material.color);
		ui.SetCloth(true);
		Assert.True(ui.mCloth[1].activeSelf && ui.mHelmet[1].activeSelf);
		ui.SaveCustom();
		// Genre is saved as a string and the choices as ints: hair 7, hair color 1, skin 7, cloth
		// 1, then Custom set to Ready.
		Assert.Equal("Male|7|1|7|1|Ready", Prefs("Genre", "Hair", "ColorHair", "Skin", "Cloth", "Custom"));
		ui.SetCloth(true); ui.SetCloth(true); // past the female clothes
		Assert.True(ui.mCloth[3].activeSelf && !ui.mCloth[2].activeSelf && !ui.fCloth.Any(c => c.activeSelf));
	}

	[Fact]
	public void PanelsLoginAndMapShowAndHide()
	{
		var ui = Menu();
		// Settings and notify are opened together and their state captured before both close.
		ui.settO(); ui.MsjgO();
		bool shown = ui.Settings.activeSelf && ui.Notify.activeSelf;
		ui.settF(); ui.MsjgF();
		Assert.True(shown && !ui.Settings.activeSelf && !ui.Notify.activeSelf);
		ui.WrapperShowLogin(true);
		Host.Run(0.6f);
		// 0.6 s is long enough for the login group to fade fully in.
		Assert.True(ui.gcLogin.gameObject.activeSelf && ui.gcLogin.alpha == 1 && Userdata.UD.avatar.activeSelf);
		ui.WrapperShowLogin(false);
		Host.Run(0.6f);
		Assert.False(ui.gcLogin.gameObject.activeSelf || Userdata.UD.avatar.activeSelf);
		ui.mAvatar.SetActive(true); // as the avatar part shows it
		ui.WrapperMap(true); // saves the male avatar and hides it
		Host.Run(2.1f);
		Assert.True(ui.Map.gameObject.activeSelf && ui.mapParticles.activeSelf && !ui.Menu.gameObject.activeSelf);
		ui.WrapperMap(false); // saves again, with no avatar shown
		Host.Run(2.1f);
		Assert.False(ui.Map.gameObject.activeSelf || ui.mapParticles.activeSelf || ui.fAvatar.activeSelf);
		// Genre is still Male after the second save, which ran with no avatar showing.
		Assert.True(ui.Menu.gameObject.activeSelf && ui.mAvatar.activeSelf && ui.continueBtn.activeSelf && PlayerPrefs.GetString("Genre") == "Male");
		ui.WrapperMap(true);
		Host.Run(2.1f);
		// A second back request one frame into leaving the map is ignored, so the menu ends on
		// part 1.
		ui.WrapperBack(); Host.Step();
		ui.WrapperBack(); // still leaving the map: ignored
		Host.Run(2.1f);
		Assert.True(ui.Menu.gameObject.activeSelf && !ui.Map.gameObject.activeSelf && ui.actualMenu == 1);
	}

	[Theory]
	[InlineData("WrapperGarage", "Garage")]
	[InlineData("WrapperNext", "SelectLvl")]
	[InlineData("WrapperBack2", "SelectLvl")]
	[InlineData("AvatarBack", "0")]
	public void MenuButtonsLoadTheirScenes(string button, string scene)
	{
		File.Delete(Face);
		var ui = Menu();
		Loader();
		// The garage button saves the selected character and the face, so both components exist.
		// Character 2 is chosen after their Start has run.
		Wire(Make<selectPlayer>(), null);
		Make<TakeAvatarFace>();
		Host.Step();
		selectPlayer.SP.Select(2);
		// Each row calls a public ControlUI method by name.
		typeof(ControlUI).GetMethod(button).Invoke(ui, null);
		Assert.Equal(scene, LoadedAfter(1.5f));
		bool garage = button == "WrapperGarage"; // saves the character, the face, the avatar
		// Only the garage row saves: SelectedChar 2, Custom Ready and the face file. The other
		// rows leave both keys missing, which gives ||False.
		Assert.Equal(garage ? "2|Ready|True" : "||False", Prefs("SelectedChar", "Custom") + "|" + File.Exists(Face));
	}

	[Theory]
	[InlineData(typeof(selectLevel), "WrapperBack", "epica_menu_UI")]
	[InlineData(typeof(selectMode), "WrapperBack", "Garage")]
	[InlineData(typeof(garageController), "WrapperBack", "AvatarCS")]
	[InlineData(typeof(garageController), "WrapperScan", "PrisavexNitroAR")]
	public void BackAndScanButtonsLoadTheirScenes(Type type, string button, string scene)
	{
		Loader();
		// The component of the row's type is put on an object named Screen, and its button method
		// is called by name.
		type.GetMethod(button).Invoke(Make("Screen", null, type).GetComponent(type), null);
		Assert.Equal(scene, LoadedAfter(1));
	}

	[Fact]
	public void SelectPlayerShowsTheChosenCharacterSlidesTheRosterAndSavesIt()
	{
		var sp = Wire(Make<selectPlayer>(), null);
		// Hiding slides the roster to this x of -500 within 1.1 s, checked to one decimal place.
		// Showing brings it back near 0.
		sp.rosterOut.localPosition = new Vector3(-500, 0, 0);
		Host.Step(); // Start selects character 1
		sp.Select(2);
		Assert.True(sp.characters[2].activeSelf && sp.selected[2].activeSelf && sp.btnNext.activeSelf && sp.nameC.text == "names2");
		Assert.False(sp.characters[1].activeSelf || sp.selected[1].activeSelf);
		sp.WrapperHideSelect();
		Host.Run(1.1f);
		Assert.Equal(-500f, sp.roster.localPosition.x, 1);
		Assert.False(sp.panel.activeSelf || sp.characters[2].activeSelf);
		sp.WrapperShowSelect();
		Host.Run(1.1f);
		Assert.True(sp.roster.localPosition.x > -0.1f && sp.panel.activeSelf && sp.characters[2].activeSelf);
		sp.SaveOpt();
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedChar"));
		sp.Select(0);
		Assert.False(sp.btnNext.activeSelf);
	}

	[Fact]
	public void ShieldGalleryShowsSeenAndBlockedItemsAndHidesUnseenOnes()
	{
		// Shield 0 is seen and used four times and shield 1 is blocked. Shield 2 has no state, so
		// it counts as unseen.
		PlayerPrefs.SetString("allShieldName0_State", "Seen");
		PlayerPrefs.SetString("allShieldName1_State", "Block");
		PlayerPrefs.SetInt("Uses_allShieldName0", 4);
		var g = Wire(Make<shieldGallery>(), null);
		// There are four dots for three wired shields, so only the first three turn on.
		g.dots = Enumerable.Range(0, 4).Select(i => Make("dot" + i)).ToArray();
		g.blockColor = Color.red;
		Host.Step();
		g.SetRange();
		Assert.Equal(new[] { true, true, true, false }, g.dots.Select(d => d.activeSelf));
		// The texts come from the string lists Wire names after their fields, followed by the use
		// count.
		Assert.Equal("allShieldName0|allShieldDescription0\n\nuseText 4", g.textName.text + "|" + g.textDrescription.text);
		Assert.Equal(Color.white, g.imageShield.color);
		g.ChangeShield(true);
		Assert.True(g.blockObj.activeSelf && g.textName.text == "allShieldName1");
		g.ChangeShield(true);
		Assert.Equal("??????????", g.textName.text);
		Assert.Equal(Color.red, g.imageShield.color);
		g.ChangeShield(true); // wraps to the first
		Assert.Same(g.allShield[0], g.imageShield.sprite);
	}

	[Fact]
	public void WeaponAndArmorGalleriesCycleOnlyWhenActiveAndWrapBackToTheLast()
	{
		PlayerPrefs.SetString("allArmorName2_State", "Seen");
		var g = Wire(Make<weaponGallery>(), null);
		var a = Wire(Make<armorGallery>(), null);
		Host.Step();
		g.ChangeWeapon(true); a.ChangeArmor(true);
		// Before SetRange the change calls do nothing, so both sprites stay null.
		Assert.Null(g.imageWeapon.sprite ?? a.imageArmor.sprite); // not active yet
		g.SetRange(); a.SetRange();
		// Stepping back from item 0 wraps to item 2. Weapon 2 has no state and hides its name,
		// while armor 2 is seen and shows its name with no block mark.
		g.ChangeWeapon(false); a.ChangeArmor(false);
		Assert.Same(g.allWeapon[2], g.imageWeapon.sprite);
		Assert.Equal("??????????", g.textName.text);
		Assert.Equal((a.allArmor[2], "allArmorName2", false), (a.imageArmor.sprite, a.textName.text, a.blockObj.activeSelf));
	}

	/// <summary>
	/// Saves medals for easy and medium on level 1 and easy on level 2, then builds a selectLevel
	/// whose three wired tracks get the unlock needs set below.
	/// </summary>
	static selectLevel Levels(string easy1, string medium1, string easy2 = "")
	{
		PlayerPrefs.SetString("M_Easy1", easy1);
		PlayerPrefs.SetString("M_Medium1", medium1);
		PlayerPrefs.SetString("M_Easy2", easy2);
		Loader();
		var s = Wire(Make<selectLevel>(), null);
		s.msgBlock.gameObject.SetActive(false);
		s.tracks[1].lvlNeedOne = 1; s.tracks[1].totalNeedOne = 2; // two medals on track 1
		s.tracks[2].needNormal = 2; s.tracks[2].needGold = 1; // two medals, one gold, before it
		Host.Step();
		return s;
	}

	[Fact]
	public void SelectLevelShowsMedalsDragsTheTracksAndStartsTheChosenDifficulty()
	{
		var s = Levels("Gold", "Bronze");
		// The slots follow difficulty, not medal kind: easy's gold appears in the first slot and
		// medium's bronze in the second.
		Assert.Same(s.goldMedal, s.tracks[0].bronzeImg.sprite);
		Assert.Same(s.bronzeMedal, s.tracks[0].silverImg.sprite);
		// Twelve clicks, one per frame, sweep x from 1200 down to 100, dragging the tracks left.
		for (int i = 0; i < 12; i++) { Host.Click(new Vector2(1200 - 100 * i, 300)); Host.Step(); }
		float x = s.panelMove.localPosition.x;
		Assert.InRange(x, -533 - 80, -533); // dragged left to the end, and no further
		// Further clicks from 100 down to -80 leave the panel where it stopped.
		for (int i = 0; i < 3; i++) { Host.Click(new Vector2(100 - 90 * i, 300)); Host.Step(); }
		Assert.Equal(x, s.panelMove.localPosition.x);
		s.WrapperSetLvl(0);
		Host.Run(0.6f);
		Assert.Equal(1f, s.selDifficulty.alpha);
		s.WrapperSetDif(2);
		Assert.Equal("AvatarCS", LoadedAfter(1));
		Assert.Equal("1|hard", Prefs("Level", "Difficulty"));
	}

	/// <summary>
	/// In order, the rows mean: no medals open only track 0; an easy bronze enables medium; bronzes
	/// on easy and medium also meet track 1's two-medal need and enable hard; a gold and a silver
	/// also open track 2.
	/// </summary>
	[Theory]
	[InlineData("", "", "", false, false, "False False")]
	[InlineData("Bronze", "", "", false, false, "True False")]
	[InlineData("Bronze", "Bronze", "Bronze", true, false, "True True")]
	[InlineData("Gold", "Silver", "", true, true, "True True")]
	public void TracksOpenAndDifficultiesEnableByMedals(string easy1, string medium1, string easy2, bool open2, bool open3, string mediumHard)
	{
		var s = Levels(easy1, medium1, easy2);
		// A track counts as open when it is not flagged blocked, its block image is hidden and its
		// gold image shows.
		Assert.Equal(new[] { true, open2, open3 }, s.tracks.Select(t => !t.isBlock && !t.block.gameObject.activeSelf && t.goldImg.gameObject.activeSelf));
		s.WrapperSetLvl(2);
		Host.Run(0.6f);
		// Picking a locked track 2 shows the block message with the conditions text.
		Assert.Equal(open3 ? "False " : "True conditions", $"{s.msgBlock.gameObject.activeSelf} {s.msgTxt.text}");
		s.WrapperSetLvl(0);
		Assert.Equal(mediumHard, $"{s.mediumBtn.interactable} {s.hardBtn.interactable}");
		// A disabled hard button dims its label to alpha 0.5, and picking hard then saves no
		// Difficulty.
		Assert.Equal(s.hardBtn.interactable ? 1f : 0.5f, s.hardTxt.color.a);
		s.WrapperSetDif(2);
		Assert.Equal(s.hardBtn.interactable ? "hard" : "", PlayerPrefs.GetString("Difficulty"));
	}

	[Fact]
	public void LoadingFadesWaitsForTheCountAndFollowsTheLoadWithTheBar()
	{
		var l = Loader();
		var ac = Make<addCount>();
		// While the count is still sending, the loader fades in but holds the load.
		ac.sending = true;
		l.WrapperLoad("Garage");
		Host.Run(1);
		Assert.True(l.panelcg.gameObject.activeSelf && l.fade.color.a < 0.01f && Application.loadedLevelName == "");
		ac.sending = false; // the count is sent
		var bar = new List<float>();
		// The load follows four quarter steps of the bar, one per frame.
		for (int i = 0; i < 10 && Application.loadedLevelName == ""; i++) { Host.Step(); bar.Add(l.bar.value); }
		Assert.Equal(new[] { 0f, 0.25f, 0.5f, 0.75f }, bar);
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void TipShowsWithTwoBlockedItemsUntilContinue(int blocked, bool shown)
	{
		// Car 7 is blocked in both rows, and weapon 2 only in the second. The tip shows only when
		// both are blocked.
		PlayerPrefs.SetString("StatusCar7", "Blocked");
		if (blocked > 1) PlayerPrefs.SetString("StatusWeapon2", "Blocked");
		var t = Wire(Make<tips>(), null);
		t.cgTip.gameObject.SetActive(false);
		Host.Run(3);
		Assert.Equal(shown, t.cgTip.gameObject.activeSelf && t.tipTxt.text == "text");
		// Continue hides the tip within 0.6 s, even when it never showed.
		t.SetContinue();
		Host.Run(0.6f);
		Assert.False(t.cgTip.gameObject.activeSelf);
	}

	[Fact]
	public void LoadPointsShowsTheTotal()
	{
		PlayerPrefs.SetInt("Points", 1250);
		var p = Wire(Make<LoadPoints>(), null);
		Host.Step();
		Assert.Equal("1250", p.scoreTxt.text);
	}

	[Fact]
	public void TakeAvatarFaceWritesTheFaceAreaAsPng()
	{
		File.Delete(Face);
		var taf = Make<TakeAvatarFace>();
		// isTaking stays set until the capture finishes two frames later and the PNG is written.
		taf.WrapperTakeFace();
		Assert.True(taf.isTaking);
		Host.Step(); Host.Step();
		var tex = new Texture2D(1, 1);
		Assert.True(!taf.isTaking && tex.LoadImage(File.ReadAllBytes(Face)));
		// The width is the screen width divided by 14 in integer arithmetic, so 1280 gives 91.
		Assert.Equal(Screen.width / 14, tex.width);
	}

	[Fact]
	public void MainButtonLoadsTheDemo()
	{
		Make<main>();
		Tap(1100, 650);
		Assert.Equal("Demo_01", LoadedAfter(0));
	}

	[Fact]
	public void MainGuiOpensCustomAndCollectorScreensAndTheMapLoadsTheDemo()
	{
		var gui = Wire(Make<main_GUI>(), null);
		// Reads private instance fields by name, since the GUI state is not public.
		object Get(string f) => typeof(main_GUI).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gui);
		Host.Step();
		Tap(300, 600); Tap(400, 480); Tap(500, 300); // collector, kingdom, monster
		Assert.Equal("monster", Get("typeCol"));
		Tap(100, 40); Tap(100, 40); Tap(100, 40); // back to kingdom, collector, main
		Assert.True((bool)Get("showMain"));
		Tap(300, 400); // custom
		Tap(880, 270); // x: 0 -> 2
		Tap(1110, 400); Tap(1110, 400); Tap(1110, 400); // y: 0 -> 1 -> 2 -> 0
		Tap(880, 510); Tap(880, 510); // z: 0 -> 2 -> 1
		// Each value has three choices: the left taps step back with wrap-around and the right
		// taps step forward, ending at 2 0 1.
		Assert.Equal("2 0 1", $"{Get("x")} {Get("y")} {Get("z")}");
		Tap(1100, 670); // next: the map
		Assert.True((bool)Get("showMap"));
		Tap(590, 270);
		Assert.Equal("Demo_01", LoadedAfter(0.2f));
	}

	/// <summary>
	/// FindObjectsOfType skips inactive objects, so a hidden clone counts as absent.
	/// </summary>
	static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

	/// <summary>
	/// Cars and upgrades are set before Wire, so its eleven-item lists fill only the other fields.
	/// Each car carries a body controller and ConfigCar wings and spoiler.
	/// </summary>
	static garageController Garage(int cars)
	{
		var g = Make<garageController>();
		Transform Prefab(GameObject o) => Host.Prefab(o).transform;
		g.cars = Enumerable.Range(0, cars).Select(i =>
		{
			var car = Make("car" + i, null, typeof(Rigidbody), typeof(Car_Controller), typeof(ConfigCar));
			Make<CarControllerPlayer>("body", car.transform);
			car.GetComponent<ConfigCar>().wings = Make("wings", car.transform).transform;
			car.GetComponent<ConfigCar>().spoiler = Make("spoiler", car.transform).transform;
			car.GetComponent<ConfigCar>().spikeWheels = new Transform[0];
			return Prefab(car);
		}).ToList();
		// Slot 0 stays null and slots 3 to 9 are null too, so the indexes line up with the upgrade
		// numbers.
		g.upgrades = new List<Transform> { null, Prefab(Make("Alas")), Prefab(Make("Aleron")) };
		g.upgrades.AddRange(new Transform[7].Append(Prefab(Make("Ruedas", null, typeof(spikeWheels))))); // 10: the spike wheels
		g.weapons = new List<Transform> { Prefab(Make("Rayo")), Prefab(Make("Bala")) };
		g.AC = Make<AvatarControl>();
		g.AC.enabled = false; // its look is not under test
		g.AC.Favatar = Make("female", g.AC.transform);
		Wire(g, g.transform, 11);
		g.equipBtn.targetGraphic = g.equipBtn.gameObject.AddComponent<Image>();
		// The one-second clip lets a refusal be checked through isPlaying.
		g.noChange.clip = Clip(1);
		g.noCar.gameObject.SetActive(false);
		Host.Step(); Host.Step();
		return g;
	}

	[Fact]
	public void FirstGarageVisitOwnsCarZeroAndShowsItTurningWithTheAvatar()
	{
		var g = Garage(2);
		// With no FirtTimeGarage key, the first visit marks car 0 PowerOn.
		Assert.Equal("PowerOn", PlayerPrefs.GetString("StatusCar0"));
		var car = GameObject.Find("car0(Clone)").transform;
		Assert.Same(car, GameObject.Find("female(Clone)").transform.parent);
		Assert.True(g.textPanelIns.text == "Vehículo: carsName0" && g.readyBtn.activeSelf);
		Host.Run(1);
		// After 1 s the car has turned to about 90 degrees, with 88 to 98 allowed for frame steps.
		Assert.InRange(car.eulerAngles.y, 88, 98);
		g.WrapperSelectOpt(0); // no upgrades scanned: refused
		Assert.True(g.noChange.isPlaying && g.opt == "Car");
	}

	[Fact]
	public void GarageWithoutCarsShowsTheNoCarTextAndNoReadyButton()
	{
		PlayerPrefs.SetString("FirtTimeGarage", "Ready");
		var g = Garage(2);
		Assert.True(g.noCar.gameObject.activeSelf && !g.readyBtn.activeSelf && g.textPanel.text == "noCarTxt");
	}

	[Fact]
	public void GarageListsOwnedAndScannedItemsAndSavesTheChosenSet()
	{
		// Car 0 is owned but off, car 1 is blocked and car 2 is on. Upgrades 0, 1 and 9 and weapon
		// 1 are scanned.
		foreach (var kv in new[] { "FirtTimeGarage=Ready", "StatusCar0=PowerOff", "StatusCar1=Blocked", "StatusCar2=PowerOn",
			"StatusUpgrade0=Scanned", "StatusUpgrade1=Scanned", "StatusUpgrade9=Scanned", "StatusWeapon1=Scanned" })
			PlayerPrefs.SetString(kv.Split('=')[0], kv.Split('=')[1]);
		Loader();
		var g = Garage(3);
		// Blocked car 1 is left out. The badges count three scanned upgrades and one weapon.
		Assert.Equal("carsName0 carsName2|3|1", string.Join(" ", g.selectedCarsName) + "|" + g.badgeTxtA.text + "|" + g.badgeTxtB.text);
		g.WrapperMove("right");
		Host.Run(1.1f);
		Assert.True(g.textPanelIns.text == "Vehículo: carsName2" && !GameObject.Find("car0(Clone)"));
		g.WrapperSelectOpt(0); // upgrades: upgrades[1] on the car
		Assert.Equal("Upgrade|Vehículos|2", g.opt + "|" + g.optionA.text + "|" + g.badgeTxtA.text);
		Assert.Same(GameObject.Find("car2(Clone)").transform, GameObject.Find("Alas(Clone)").transform.parent);
		g.WrapperMove("right");
		g.WrapperSetEquip();
		Assert.Equal("upgradesName2 equipada|Desequipar", g.textPanelIns.text + "|" + g.equipTxt.text);
		g.WrapperMove("right"); g.WrapperMove("right"); g.WrapperMove("right"); Host.Step(); // the spike wheels, the wings, the spoiler again
		// Moving past the spike wheels removes them, leaving one spoiler.
		Assert.Equal((0, 1), (Count("Ruedas(Clone)"), Count("Aleron(Clone)")));
		g.WrapperMove("left"); g.WrapperSelectOpt(0); g.WrapperMove("right"); // back to the cars, the next car
		Host.Run(1.1f);
		g.WrapperSelectOpt(0); Host.Step(); // the upgrades again: the equipped spoiler stays on the new car
		// The equipped spoiler moves to car 0's clone.
		Assert.Same(GameObject.Find("car0(Clone)").transform, GameObject.Find("Aleron(Clone)").transform.parent);
		g.WrapperSelectOpt(1); // weapons
		Assert.Equal("Weapon|Mejoras|weaponsName1", g.opt + "|" + g.optionB.text + "|" + g.selectedName.text);
		g.WrapperSaveSet();
		Assert.Equal("selectMode", LoadedAfter(1));
		// Weapon 1 was viewed but not equipped, so it is saved as No.
		Assert.Equal("0|Yes|No", Prefs("SelectedCar", "SelectedUpgrade1", "SelectedWeapon1"));
	}
}

/// <summary>selectMode and addCount with the web server stand-in.</summary>
[Collection("server")]
public class FrontEndServerTests : SceneTest
{
	[Fact]
	public void SelectModeCountsThePlayAndLoadsTheLevelsRace()
	{
		// The server runs on a port from the environment and is disposed when the method ends.
		// xUnit does not run tests in the same collection in parallel with each other.
		using var server = GameServer.Start(GameServer.PortFromEnvironment());
		PlayerPrefs.SetString("Level", "3");
		FrontEndTests.Loader();
		Make<addCount>();
		// Race mode with Level 3 loads CarRaceC, and the server counts exactly one play.
		Make<selectMode>().WrapperSetMode("Race");
		Assert.Equal("CarRaceC", FrontEndTests.LoadedAfter(1));
		Assert.Equal("Race", PlayerPrefs.GetString("GameMode"));
		Assert.Equal(1, GameServer.Played);
	}
}
