/*
 * Drives the AR scanner scene through the host. Scanner builds the ARSet, addCount, showBlock and
 * ajustCarPos objects and steps one frame so their Start runs. Card adds a trackable with its
 * handler, and each test sets the trackable's status and checks PlayerPrefs, the panels and the
 * texts. The shared fields sb, acp and ar are filled by Scanner, so it must run before they are
 * read. A status change takes effect at once; timed effects need Host.Run. Disposal waits out any
 * pending addCount request before the host is reset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

/// <summary>The AR card scanner scene: cards seen by Vuforia (the host sets a trackable's status).</summary>
[Collection("server")]
public class ScannerTests : SceneTest, IDisposable
{
	// A scan sends its count (addCount): frames are stepped until it is answered, so no test leaves a request behind.
	static void Sent() { for (int i = 0; i < 10 && addCount.AC && addCount.AC.sending; i++) Host.Step(); }
	/// <summary>
	/// The class lists IDisposable again, so the interface maps to this public new Dispose and not
	/// to the base one. Without that, Sent would be skipped and a pending request would outlive the
	/// host reset.
	/// </summary>
	public new void Dispose() { Sent(); base.Dispose(); }

	/// <summary>
	/// These three are set by Scanner and read by the asserts; xUnit makes a new test class
	/// instance per test, so none carries over between tests.
	/// </summary>
	showBlock sb;
	ajustCarPos acp;
	ARSet ar;

	/// <summary>
	/// Hides a panel and returns the component itself, so it can be assigned in one line; several
	/// tests expect such a panel to become active.
	/// </summary>
	static T Off<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

	/// <summary>The scanner's scripts as the scene joins them; the first frame runs their Start.</summary>
	void Scanner()
	{
		// ARSet and addCount share one root object, and Sent reads addCount.AC after a scan, so
		// the scanner's count has a sender in the scene.
		var ui = Make("Scanner", null, typeof(ARSet), typeof(addCount));
		ar = ui.GetComponent<ARSet>();
		ar.carNames = new[] { "Rayo" };
		ar.upgradeNames = new[] { "Nitro" };
		ar.weaponNames = new[] { "Misil" };
		// A one-second clip gives the sources something to play, so isPlaying can show whether a
		// scan played its sound.
		ar.UG = Make<AudioSource>("UG"); ar.UG.clip = Clip(1);
		ar.AG = Make<AudioSource>("AG"); ar.AG.clip = Clip(1);
		ar.winSelected = Off(Make<CanvasGroup>("Win"));
		ar.scannedTxt = Make<Text>("Scanned");
		ar.fade = Off(Make<Image>("Fade"));
		ar.logoPanel = Off(Make<CanvasGroup>("LogoPanel"));
		ar.logoTxt = Make<Text>("LogoTxt");
		// The tests pick this text by the number of logos still missing: after two of three logos,
		// index 1 "Falta 1 logo" is shown, and after all three, index 0.
		ar.textLogo = new[] { "Logos completos", "Falta 1 logo", "Faltan 2 logos" };
		ar.tryNow = Off(Make<CanvasGroup>("TryNow"));
		// The control panel starts hidden; the car test expects Continue(true) to show it.
		ar.panelControlUI = Make("PanelControl");
		ar.panelControlUI.SetActive(false);

		// The showBlock lists are parallel per card type, indexed by the card's ind; only index 0
		// is used here.
		sb = Make<showBlock>("Board");
		sb.parentMsg = Make("Msg").transform;
		sb.logo = Make("Logo", sb.parentMsg).transform;
		sb.posUnBlock = Make("UnBlock", sb.parentMsg).transform;
		sb.backMsg = Make("Back", sb.parentMsg);
		sb.txt = Make<TextMesh>("Txt", sb.parentMsg);
		sb.carName = new List<string> { "Rayo" };
		sb.upgradeName = new List<string> { "Nitro" };
		sb.weaponName = new List<string> { "Misil" };
		// The blocked-card tests treat 120 as minutes: a block set 30 minutes ago leaves 90, shown
		// as "01:30 hrs", and one set 121 minutes ago has run out.
		sb.blockTimeC = new List<int> { 120 };
		sb.blockTimeU = new List<int> { 120 };
		sb.blockTimeW = new List<int> { 120 };
		// hidden in the inspector, still serialized: empty lists
		sb.carDate = new List<string>(); sb.upgradeDate = new List<string>(); sb.weaponDate = new List<string>();
		sb.carState = new List<string>(); sb.upgradeState = new List<string>(); sb.weaponState = new List<string>();

		// The car holder and its fade are checked by the timing test below: the holder hides after
		// a second and the fade clears.
		acp = Make<ajustCarPos>("CarScript");
		acp.parentCarObj = Make("CarHolder").transform;
		acp.carPos = Make("CarPos", acp.parentCarObj).transform;
		acp.fade = Make<Image>("CarFade");
		// The kart becomes a prefab with a Car_Controller on its root and a CarControllerPlayer on
		// a child, so the car test can check both after it is spawned under the holder.
		var kart = Make("Kart", null, typeof(Car_Controller));
		Make("Body", kart.transform, typeof(CarControllerPlayer));
		acp.allCars = new[] { Host.Prefab(kart).transform };
		// Starts empty; a car scan adds exactly one instance, and losing the card removes it
		// again.
		acp.allIns = new List<GameObject>();
		Host.Step();
	}

	/// <summary>A printed card: its trackable, the handler, and the anchor on it.</summary>
	static TrackableBehaviour Card(string type, int ind)
	{
		// The name is type plus index, for example "Upgrade0", and the handler's type and ind pick
		// the PlayerPrefs keys such as StatusUpgrade0.
		var card = Make(type + ind, null, typeof(TrackableBehaviour), typeof(CardTrackableEventHandler));
		var h = card.GetComponent<CardTrackableEventHandler>();
		h.type = type;
		h.ind = ind;
		// The anchor's local position (0, 1, 0) is what the message block is expected to take once
		// it is parented to the card.
		h.pos = Make("Anchor", card.transform).transform;
		h.pos.localPosition = new Vector3(0, 1, 0);
		// One frame runs the handler's Start before any status is set on the card.
		Host.Step();
		return card.GetComponent<TrackableBehaviour>();
	}

	[Fact]
	public void UpgradeCardFound_IsScannedAnchoredAnnouncedAndSentToServer()
	{
		// Only this test checks the server's scan count, so only this test starts the server.
		using var server = GameServer.Start(GameServer.PortFromEnvironment());
		Scanner();
		var card = Card("Upgrade", 0);
		// SetStatus runs the handler at once; every assert below reads the result without
		// stepping.
		card.SetStatus(TrackableBehaviour.Status.DETECTED);

		Assert.Same(card.transform, sb.parentMsg.parent);
		Assert.Equal(new Vector3(0, 1, 0), sb.parentMsg.localPosition);
		Assert.True(sb.parentMsg.gameObject.activeSelf);
		Assert.False(sb.backMsg.activeSelf);
		Assert.Equal("Scanned", PlayerPrefs.GetString("StatusUpgrade0"));
		Assert.Equal("Escaneaste Nitro", ar.scannedTxt.text);
		Assert.True(ar.UG.isPlaying);
		Assert.True(ar.winSelected.gameObject.activeSelf);
		// The count request is answered during stepped frames, so the server's Scanned total is
		// read only after Sent.
		Sent();
		Assert.Equal(1, GameServer.Scanned);
		// By 2.6 seconds the win panel has closed again.
		Host.Run(2.6f);
		Assert.False(ar.winSelected.gameObject.activeSelf);

		// Losing the card detaches the message block from the card and hides it.
		card.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		Assert.Null(sb.parentMsg.parent);
		Assert.False(sb.parentMsg.gameObject.activeSelf);
	}

	[Fact]
	public void CarCardFound_ShowsTheCarOffersTryNowAndLostTakesItAway()
	{
		Scanner();
		// Without this wait, the holder's hide after one second would hide the car that the scan
		// has just shown.
		Host.Run(1.1f); // the holder is hidden after the first second
		var card = Card("Car", 0);
		card.SetStatus(TrackableBehaviour.Status.TRACKED);

		Assert.Equal("PowerOn", PlayerPrefs.GetString("StatusCar0"));
		Assert.Equal("Escaneaste Rayo", ar.scannedTxt.text);
		Assert.Same(card.transform, acp.parentCarObj.parent);
		Assert.True(acp.parentCarObj.gameObject.activeSelf);
		// The spawned car sits under the holder and is controllable, but its player input stays
		// disabled until the player chooses to try it.
		var kart = Assert.Single(acp.allIns);
		Assert.Same(acp.parentCarObj, kart.transform.parent);
		Assert.True(kart.GetComponent<Car_Controller>().controllable);
		Assert.False(kart.GetComponentInChildren<CarControllerPlayer>().enabled);

		// The try-now offer appears by 3.1 seconds; accepting it closes the offer within 0.6
		// seconds and shows the control panel.
		Host.Run(3.1f);
		Assert.True(ar.tryNow.gameObject.activeSelf);
		ar.Continue(true);
		Host.Run(0.6f);
		Assert.False(ar.tryNow.gameObject.activeSelf);
		Assert.True(ar.panelControlUI.activeSelf);

		card.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		// Destroy only takes effect at the end of a frame, so one step is needed before the
		// instance can be seen as gone.
		Host.Step();
		Assert.False(acp.parentCarObj.gameObject.activeSelf);
		Assert.Empty(acp.allIns);
		// The Unity equality operator reports a destroyed object as null, which is why == is used
		// here and not Assert.Null.
		Assert.True(kart == null);
	}

	[Fact]
	public void BlockedCardWithinItsTime_ShowsTimeLeftAndStaysBlocked()
	{
		PlayerPrefs.SetString("StatusWeapon0", "Blocked");
		// The time is written with DateTime.ToString in the current culture, and the script is
		// expected to read it back the same way; 120 minus 30 minutes leaves 90, shown as "01:30
		// hrs".
		PlayerPrefs.SetString("WeaponTime0", DateTime.Now.AddMinutes(-30).ToString());
		Scanner();
		Card("Weapon", 0).SetStatus(TrackableBehaviour.Status.DETECTED);

		Assert.Equal("01:30 hrs", sb.txt.text);
		Assert.True(sb.backMsg.activeSelf);
		Assert.Equal("Esta tarjeta esta bloqueada", ar.scannedTxt.text);
		Assert.Equal("Blocked", PlayerPrefs.GetString("StatusWeapon0"));
		// A blocked card shows its message but plays no sound and keeps its Blocked status.
		Assert.False(ar.AG.isPlaying);
	}

	[Fact]
	public void BlockedCardPastItsTime_IsScanned()
	{
		PlayerPrefs.SetString("StatusWeapon0", "Blocked");
		// 121 minutes is past the 120-minute block, so the card scans as if it were new.
		PlayerPrefs.SetString("WeaponTime0", DateTime.Now.AddMinutes(-121).ToString());
		Scanner();
		Card("Weapon", 0).SetStatus(TrackableBehaviour.Status.DETECTED);

		Assert.Equal("Scanned", PlayerPrefs.GetString("StatusWeapon0"));
		Assert.Equal("Escaneaste Misil", ar.scannedTxt.text);
		Assert.True(ar.AG.isPlaying);
	}

	[Fact]
	public void CardFoundWhileAScanIsShowing_IsIgnored()
	{
		Scanner();
		Card("Upgrade", 0).SetStatus(TrackableBehaviour.Status.DETECTED);
		// The upgrade scan is still showing, so this car card must leave no status, no text and no
		// parent change behind.
		var other = Card("Car", 0);
		other.SetStatus(TrackableBehaviour.Status.DETECTED);

		// GetString returns "" for a key that was never written, which shows the car was not
		// recorded.
		Assert.Equal("", PlayerPrefs.GetString("StatusCar0"));
		Assert.Equal("Escaneaste Nitro", ar.scannedTxt.text);
		Assert.NotSame(other.transform, sb.parentMsg.parent);
	}

	[Fact]
	public void ThreeLogos_ClearEveryStatus_ALogoSeenAgainIsNamed()
	{
		PlayerPrefs.SetString("StatusCar0", "PowerOn");
		PlayerPrefs.SetString("StatusUpgrade0", "Scanned");
		PlayerPrefs.SetString("StatusWeapon0", "Blocked");
		Scanner();
		var logos = new[] { Card("Logo", 1), Card("Logo", 2), Card("Logo", 3) };

		// After two of the three logos the text reports one missing, and statuses are not touched
		// yet.
		logos[0].SetStatus(TrackableBehaviour.Status.DETECTED);
		logos[1].SetStatus(TrackableBehaviour.Status.DETECTED);
		Assert.Equal("Falta 1 logo", ar.logoTxt.text);
		Assert.Equal("PowerOn", PlayerPrefs.GetString("StatusCar0"));
		logos[2].SetStatus(TrackableBehaviour.Status.DETECTED);
		Assert.Equal("Logos completos", ar.logoTxt.text);
		Assert.True(ar.logoPanel.gameObject.activeSelf);
		// The "unset" default would come back for a deleted key, so getting "" shows each status
		// was written as empty.
		foreach (var key in new[] { "StatusCar0", "StatusUpgrade0", "StatusWeapon0" })
			Assert.Equal("", PlayerPrefs.GetString(key, "unset"));

		// Losing a logo and finding it again does not count it twice; the panel names it as
		// already scanned and closes by 2.1 seconds.
		logos[0].SetStatus(TrackableBehaviour.Status.NOT_FOUND);
		logos[0].SetStatus(TrackableBehaviour.Status.DETECTED);
		Assert.Equal("Ya escaneaste este logo", ar.logoTxt.text);
		Host.Run(2.1f);
		Assert.False(ar.logoPanel.gameObject.activeSelf);
		Card("Weapon", 0).SetStatus(TrackableBehaviour.Status.DETECTED);   // blocked before the logos: scanned now
		Assert.Equal(("Scanned", "Escaneaste Misil"), (PlayerPrefs.GetString("StatusWeapon0"), ar.scannedTxt.text));
	}

	[Fact]
	public void WireframeTarget_FoundEnablesWhatIsBelow_OtherStatusDisablesIt()
	{
		var logs = new List<string>();
		// Captures log messages so the handler's found and lost lines can be checked.
		Application.LogCallback log = (m, s, t) => logs.Add(m);
		Application.logMessageReceived += log;
		try
		{
			var target = Make("Target", null, typeof(TrackableBehaviour), typeof(WireframeTrackableEventHandler));
			// The handler's log lines name the trackable, which is where "Kart" in the expected
			// messages comes from.
			target.GetComponent<TrackableBehaviour>().mTrackableName = "Kart";
			var model = Make("Model", target.transform, typeof(MeshRenderer), typeof(BoxCollider));
			var wire = Make("Wire", model.transform, typeof(WireframeBehaviour));
			// The wireframe child starts inactive; only its enabled flag is checked, which
			// GetComponent still reaches on an inactive object.
			wire.SetActive(false);
			Host.Step();
			var tb = target.GetComponent<TrackableBehaviour>();

			// EXTENDED_TRACKED is handled as lost: the renderer, the collider and the wireframe
			// are all disabled.
			tb.SetStatus(TrackableBehaviour.Status.EXTENDED_TRACKED);
			Assert.False(model.GetComponent<MeshRenderer>().enabled);
			Assert.False(model.GetComponent<BoxCollider>().enabled);
			Assert.False(wire.GetComponent<WireframeBehaviour>().enabled);
			Assert.Contains("Trackable Kart lost", logs);

			tb.SetStatus(TrackableBehaviour.Status.DETECTED);
			Assert.True(model.GetComponent<MeshRenderer>().enabled);
			Assert.True(model.GetComponent<BoxCollider>().enabled);
			Assert.True(wire.GetComponent<WireframeBehaviour>().enabled);
			Assert.Contains("Trackable Kart found", logs);
		}
		finally { Application.logMessageReceived -= log; }
	}

	[Fact]
	public void VuforiaBehaviourAwake_PicksThePlayerForThePlatform_InstancesFindTheScenesOne()
	{
		var cases = new (RuntimePlatform, Type)[] {
			(RuntimePlatform.Android, typeof(AndroidUnityPlayer)), (RuntimePlatform.IPhonePlayer, typeof(IOSUnityPlayer)),
			(RuntimePlatform.LinuxEditor, typeof(PlayModeUnityPlayer)), (RuntimePlatform.LinuxPlayer, typeof(NullUnityPlayer)) };
		// Each case resets the host so that Awake runs on a new instance; Android and iPhone get
		// their own players, the Linux editor gets the play-mode player, and the Linux player gets
		// the null player.
		foreach (var (platform, player) in cases)
		{
			Host.Reset();
			Application.platform = platform;
			var vb = Make<VuforiaBehaviour>("ARCamera");
			Assert.IsType(player, vb.UnityPlayer);
			Assert.NotNull(vb.GetComponent<ComponentFactoryStarterBehaviour>());
			Assert.Same(vb, VuforiaBehaviour.Instance);
		}
		// The video background manager is found the same way, through its static Instance.
		var vbm = Make<VideoBackgroundManager>("Background");
		Assert.Same(vbm, VideoBackgroundManager.Instance);
	}

	[Fact]
	public void WrapperBack_FadesAndLoadsGarage()
	{
		Scanner();
		// WrapperBack shows the fade at once; it is over half opaque by 0.4 seconds and the Garage
		// level is loaded by 0.6 seconds.
		ar.WrapperBack();
		Assert.True(ar.fade.gameObject.activeSelf);
		Host.Run(0.4f);
		Assert.True(ar.fade.color.a > 0.5f);
		Host.Run(0.2f);
		Assert.Equal("Garage", Application.loadedLevelName);
	}

	[Fact]
	public void AjustCarPosStart_HidesTheHolderAfterASecondAndFadesIn()
	{
		// The holder is still shown at 0.9 seconds and hidden by 1.1 seconds; by 1.7 seconds the
		// fade is nearly clear and inactive.
		Scanner();
		Assert.True(acp.fade.gameObject.activeSelf);
		Host.Run(0.9f);
		Assert.True(acp.parentCarObj.gameObject.activeSelf);
		Host.Run(0.2f);
		Assert.False(acp.parentCarObj.gameObject.activeSelf);
		Host.Run(0.6f);
		Assert.False(acp.fade.gameObject.activeSelf);
		Assert.True(acp.fade.color.a < 0.1f);
	}
}
