/*
 * Builds a race level in code and steps it in fixed 1/64 s frames to check the intro, laps,
 * results, scoring, saved bests, pickups, pause and avatar setup. Race requests the level and
 * saves the mode, difficulty and level prefs. It then creates the player car, HUD, pickups, finish
 * line, pause, weapons panel, AI prefabs and spawner under one inactive root and activates it
 * once, so every link is set when the components first run. Link fills the remaining empty UI,
 * sound, sprite and object fields, much as a scene's inspector would. Cross feeds trigger entries
 * to the finish line, and Avatars builds the rig for the last two tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A race level (CarRace*): spawner, HUD, finish line, pause, weapons panel and pickups, joined as the level joins them.</summary>
public class RaceTests : SceneTest
{
    /// <summary>
    /// Race sets these fields, and the tests read the objects they built through them.
    /// </summary>
    GameObject root;
    UIControl ui; RandomCharacterSelect rcs; endGame eg; pauseControl pc; vehicleController vc; CarControllerPlayer cp;
    Collider player, playCol;
    coin[] coins; Package[] packs;
    Transform[] starts, paths;

    // 1/64 s frames keep the clock exact: a 1 s wait ends on a frame, so the race timer doesn't drift.
    const float F = 1f / 64;
    static void Step() => Host.Step(F);
    static void Run(float seconds) => Host.Run(seconds, F);
    /// <summary>
    /// Builds f(0) to f(n-1) into an array.
    /// </summary>
    static T[] Many<T>(int n, Func<int, T> f) => Enumerable.Range(0, n).Select(f).ToArray();
    /// <summary>
    /// Objects made here sit under the race root, so they stay inactive until Race turns it on.
    /// </summary>
    GameObject Obj(string n, params Type[] ts) => Make(n, root.transform, ts);
    /// <summary>
    /// Creates an object under the root with the extra types plus T, and returns its T.
    /// </summary>
    T Add<T>(string n, params Type[] ts) where T : Component => Obj(n, ts.Append(typeof(T)).ToArray()).GetComponent<T>();

    /// <summary>
    /// These are the field types Link fills. A plain GameObject field gets an object carrying an
    /// Image.
    /// </summary>
    static readonly Type[] linked = { typeof(Text), typeof(Image), typeof(CanvasGroup), typeof(GameObject), typeof(AudioSource), typeof(Sprite) };
    /// <summary>
    /// A Sprite is made from a 1x1 texture named after the field. Any other type becomes a UI
    /// object under the root, and an AudioSource gets a one-second clip.
    /// </summary>
    object New(Type t, string n)
    {
        if (t == typeof(Sprite)) return Sprite.Create(new Texture2D(1, 1) { name = n }, new Rect(0, 0, 1, 1), Vector2.zero);
        var go = Obj(n, typeof(RectTransform), t == typeof(GameObject) ? typeof(Image) : t);
        if (t == typeof(AudioSource)) go.GetComponent<AudioSource>().clip = Clip(1);
        return t == typeof(GameObject) ? go : go.GetComponent(t);
    }

    // The inspector's links: each empty UI, sound, sprite or object field gets its own, named after it (an array 8 of them).
    void Link(MonoBehaviour mb)
    {
        // Fields marked HideInInspector are left for the component to set itself.
        foreach (var f in mb.GetType().GetFields().Where(f => !f.IsDefined(typeof(HideInInspector), false)))
        {
            var t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // An array is filled when it is null or empty, and a single field only when it is
            // null.
            if (!linked.Contains(t) || f.GetValue(mb) is Array { Length: > 0 } || !f.FieldType.IsArray && f.GetValue(mb) != null) continue;
            var a = Array.CreateInstance(t, 8);
            for (int i = 0; i < 8; i++) a.SetValue(New(t, f.Name + i), i);
            // A single field takes item 0 of the eight, so timeTxt gets timeTxt0. The other seven
            // still remain under the root.
            f.SetValue(mb, f.FieldType.IsArray ? a : a.GetValue(0));
        }
    }

    /// <summary>
    /// The pickup gets a trigger box, a sound with a half-second clip, and Mesh and Sparkles
    /// children, which the pickup test checks are switched off.
    /// </summary>
    T Pickup<T>(string name, Transform group) where T : Component
    {
        var go = Make(name, group, typeof(BoxCollider), typeof(AudioSource), typeof(T));
        Make("Mesh", go.transform, typeof(MeshRenderer)); Make("Sparkles", go.transform, typeof(ParticleSystem));
        go.GetComponent<AudioSource>().clip = Clip(0.5f);
        return go.GetComponent<T>();
    }

    /// <summary>Builds level "CarRaceA" for the mode selectMode saved; easy: 3 AIs, 2 laps, target time 0:02.</summary>
    void Race(string mode, string difficulty = "easy")
    {
        // One frame passes after the load request, so the objects built next come after the load
        // and are not cleared by it. The pickup test shows that a later load clears the HUD.
        Application.LoadLevel("CarRaceA"); Step();
        // These prefs are saved before the root activates, so the components read this mode, this
        // difficulty and level 1.
        PlayerPrefs.SetString("GameMode", mode); PlayerPrefs.SetString("Difficulty", difficulty); PlayerPrefs.SetString("Level", "1");
        // Unity runs no Awake or OnEnable on inactive objects, so the links below are all in place
        // before any of them run.
        root = new GameObject("Race"); root.SetActive(false);
        Obj("RaceManager", typeof(RaceManager), typeof(controlAudio));
        // The box is centered one unit down and is one unit tall, so its top is at y -0.5.
        var ground = Add<BoxCollider>("Ground"); ground.size = new Vector3(1000, 1, 1000); ground.transform.position = Vector3.down;

        var car = Add<Car_Controller>("PlayerCar", typeof(Rigidbody), typeof(damageRot), typeof(vehicleController));
        car.tag = "Player"; player = car.gameObject.AddComponent<BoxCollider>();
        vc = car.GetComponent<vehicleController>(); vc.CP = cp = Make<CarControllerPlayer>("Body", car.transform);
        vc.Avatar = Make<Animator>("Avatar", car.transform);
        // Coins, packages and the thunder bolt are triggered with this child collider tagged
        // PlayCol, which links back to the car.
        playCol = Make("Col", car.transform, typeof(BoxCollider), typeof(colliderController)).GetComponent<Collider>();
        playCol.tag = "PlayCol"; playCol.GetComponent<colliderController>().CC = car;

        // The HUD object also carries the points system and the encryption component, whose
        // strings are set before activation.
        var ae = Add<AESEncryp>("HUD", typeof(UIControl), typeof(SystemPoints)); ae.Keys = "RaceKeysForTests-long"; ae.IVs = "0123456789abcdef";
        ui = ae.GetComponent<UIControl>(); ui.VC = vc; Link(ui);
        // PodTextpos and PodTextTro share one array, so second place reads 2nd.
        ui.cd = new[] { "3", "2", "1", "GO!" }; ui.TimePod = 2; ui.PodTextpos = ui.PodTextTro = new[] { "3rd", "2nd", "1st" };
        // The result panels, place fields, ranking, electrify image and countdown text start
        // hidden, so the tests can see the race switch them on.
        foreach (var g in ui.fields.Concat(new Component[] { ui.finalTime, ui.finalpoints, ui.PodMSj, ui.ranking, ui.electrify, ui.cdTxt }.Select(c => c.gameObject))) g.SetActive(false);
        // The CarCam follows the player car. The intro moves the camera under TempCam and back.
        ui.cam = Make("Camera", Obj("CamRig").transform, typeof(CarCam)).transform;
        ui.cam.GetComponent<CarCam>().carObj = car.transform;

        var sp = ae.GetComponent<SystemPoints>(); sp.CoinsG = Obj("Coins").transform; sp.PackagesG = Obj("Packages").transform;
        coins = Many(2, i => Pickup<coin>("coin" + i, sp.CoinsG)); packs = Many(3, i => Pickup<Package>("package" + i, sp.PackagesG));
        // The Burst prefab is the coin effect, and the pickup test finds it as Burst(Clone).
        foreach (var c in coins) { c.soundObj = c.GetComponent<AudioSource>(); c.effect = Host.Prefab(new GameObject("Burst")); }
        foreach (var p in packs) p.soundObj = p.GetComponent<AudioSource>();

        eg = Add<endGame>("Finish", typeof(BoxCollider)); eg.UC = ui; eg.VC = vc; eg.winner = true; Link(eg);
        pc = Add<pauseControl>("Pause"); Link(pc); pc.cgPause.gameObject.SetActive(false);
        Link(Add<weapUpgController>("Weapons"));

        // Start i is at (3i, 0, 10), so Start2 is at (6, 0, 10).
        starts = Many(7, i => { var s = Obj("Start" + i).transform; s.position = new Vector3(3 * i, 0, 10); return s; });
        paths = Many(7, i => Obj("Path" + i).transform);
        var cars = Many(7, i =>
        {
            var ai = Add<CarAI>("Car" + i, typeof(BoxCollider), typeof(Rigidbody), typeof(Car_Controller));
            // picind i is the index the podium check looks up in the HUD's picture list.
            ai.tag = "AI"; ai.CI = Make<CarAIController>("Ctrl", ai.transform); ai.CI.S = ai.gameObject.AddComponent<Statistics>();
            ai.CI.CCAI = ai.GetComponent<Car_Controller>(); ai.CI.indSelected = i + 1; ai.CI.picind = i;
            ai.CI.Driver = Make<Animator>("Driver", ai.transform);
            return Host.Prefab(ai.transform);
        });
        rcs = Add<RandomCharacterSelect>("Spawner"); Link(rcs);
        rcs.UI = rcs.CU = ui; rcs.EG = eg; rcs.VC = vc; rcs.CPS = Add<CarPositionSystem>("Positions");
        rcs.Cars = cars; rcs.SPositiosn = starts; rcs.Waypoints = paths;
        // The tables are indexed easy, medium, hard: laps 2, 3, 4 and target times 0:02, 1:30,
        // 2:00.
        rcs.Laps = new[] { 2, 3, 4 }; rcs.mmins = new[] { 0, 1, 2 }; rcs.msecs = new[] { 2, 30, 0 };
        // Its image is linked by hand, because the Practice and Clock test reads that image's
        // color.
        rcs.changeW = Add<Button>("ChangeW", typeof(Image)); rcs.changeW.image = rcs.changeW.GetComponent<Image>();
        Make<Text>("Label", rcs.changeW.transform);
        // Sits under UsePanel so the panel's active state can be checked.
        rcs.useW = Make<Button>("UseW", Obj("UsePanel").transform);
        root.SetActive(true);
    }

    /// <summary>
    /// Sends the trigger entry physics would send on contact, without moving any car.
    /// </summary>
    void Cross(Collider c) => eg.SendMessage("OnTriggerEnter", c);

    [Fact]
    public void RaceSpawnsDistinctAIsWithTheDifficultysTargets()
    {
        Race("Race", "medium");
        // Medium gives three laps, a 1:30 target and five drivers, and the lap text starts at 1 of
        // 3.
        Assert.Equal((3, 3, 1, 30, 5, "Lap 1/3"), (ui.Laps, eg.Laps, ui.mtimem, ui.stimem, eg.drivers, ui.Lap.text));
        var ais = ui.Car1;
        // The spawner picks five different AI prefabs out of the seven.
        Assert.Equal(5, ais.Select(a => a.name).Distinct().Count());
        for (int i = 0; i < ais.Length; i++)
        {
            // AI i stands on start i and follows path i, with top speed 60 and speedB matching it.
            Assert.True(ais[i].transform.position == starts[i].position && ais[i].pathGroup == paths[i]);
            Assert.True(Math.Abs(ais[i].topSpeed - 60) < 1e-3 && ais[i].speedB == ais[i].topSpeed);
            Assert.Equal(ais.Where(o => o != ais[i]).Select(o => o.CI), ais[i].CI.CC);
        }
        // The position system gets the AI controllers in spawn order.
        Assert.Equal(ais.Select(a => a.CI), rcs.CPS.CAC);
        Step();
        Assert.Same(rcs.CarsE, cp.CC);
    }

    [Fact]
    public void IntroCountdownThenClockPlaceAndFace()
    {
        File.Delete(Path.Combine(Application.persistentDataPath, "AvatarFace.png"));
        // A face is captured and given 0.1 s to be written. The race's picture then loads that
        // saved image.
        Make<TakeAvatarFace>().WrapperTakeFace();
        Run(0.1f);
        Host.Reset();
        Race("Race");
        var follow = ui.cam.GetComponent<CarCam>();
        Step();
        // Nothing may move during the intro.
        Assert.False(vc.CanMove || ui.Car1.Any(a => a.canmove));
        Run(2f);
        Assert.False(follow.enabled);
        Assert.True(ui.cam.parent.name == "TempCam" && ui.cam.parent.rotation != Quaternion.identity);
        var face = ui.Pic.GetComponent<Image>().sprite.texture;   // the saved face is opaque, a fresh texture clear
        Assert.Equal((91, 1f), (face.width, face.GetPixel(5, 5).a));
        Run(3f);
        // Five seconds in, the camera follows again and the countdown reads 3. At 9.2 s the race
        // starts, and the other tests wait that long.
        Assert.True(follow.enabled && ui.cam.parent == null && ui.cdTxt.text == "3");
        Run(4.2f);
        Assert.True(vc.CanMove && ui.Car1.All(a => a.canmove) && !ui.cdTxt.gameObject.activeSelf);
        Assert.Equal("00:00", ui.timeTxt.text);
        Run(65f);
        // 65 s of racing reads 01:05, with two digits each for minutes and seconds.
        Assert.Equal("01:05", ui.timeTxt.text);
        cp.poscar = 3;
        Step();
        Assert.Equal("3", ui.pos.text);
    }

    [Fact]
    public void LastLapEndsEveryRacerByPlaceWithPauseInTheScene()
    {
        using var server = GameServer.Start(GameServer.PortFromEnvironment());
        PlayerPrefs.SetString("User", "Hugo");
        Race("Race");
        // Waits out the 9.2 s intro.
        Run(9.2f);
        var ais = ui.Car1;
        Cross(player);                                            // the start arms the line
        Assert.Equal("Lap 1/2", ui.Lap.text);
        // Switching the control mode mid-race leaves the lap count alone.
        pc.ChanceGameMode("Joystick");
        Cross(player);
        Assert.Equal("Lap 2/2", ui.Lap.text);
        // Three crossings arm the line and finish AI 0's two laps, ending on lap 3 with the Win
        // flag.
        for (int i = 0; i < 3; i++) Cross(ais[0].GetComponent<Collider>());
        Assert.True(ais[0].CI.Driver.GetBool("Win") && ais[0].CI.Lap == 3);
        // Places are set by hand: AI 0 first, the player second, then AIs 1 and 2.
        ais[0].CI.poscar = 1; cp.poscar = 2; ais[1].CI.poscar = 3; ais[2].CI.poscar = 4;
        Cross(player);
        // The player's third crossing ends the race, turning off the line's collider and stopping
        // the car.
        Assert.False(eg.GetComponent<Collider>().enabled || vc.CanMove);
        Assert.True(eg.nowin.isPlaying && vc.Avatar.GetBool("Lose") && ui.fields.Take(4).All(f => f.activeSelf) && ui.PodMSj.gameObject.activeSelf);
        // Pictures follow place order. Index 7 is the player's, past the AIs' 0 to 6.
        Assert.Equal(new[] { ais[0].CI.picind, 7, ais[1].CI.picind, ais[2].CI.picind }, ui.pics.Take(4).Select(p => Array.IndexOf(ui.picsch, p.sprite)));
        // Second place within the target time gives Silver and 500 + 400 = 900, kept as both the
        // level best and the total.
        Assert.Equal(("Silver", "2nd", "900"), (PlayerPrefs.GetString("M_Easy1"), ui.PodPosTxt.text, ui.pointst.text));
        Assert.Equal((900, 900, 900), (ui.points, PlayerPrefs.GetInt("easy1"), PlayerPrefs.GetInt("Points")));
        Run(2.6f);
        Assert.True(!ui.PodMSj.gameObject.activeSelf && ui.finalTime.gameObject.activeSelf && ui.fTimeNextBtn.activeSelf && !ui.runTime);
        Assert.StartsWith("Hugo|1105|Ana|950|", GameServer.Reply("getpoints.php", ""));   // the score sent, ranked
        // Each button is given 0.6 s to step through the final time, points and ranking panels,
        // and exit returns to the menu.
        ui.WrapperNext(); Run(0.6f);
        Assert.True(ui.finalpoints.gameObject.activeSelf && !ui.finalTime.gameObject.activeSelf);
        ui.WrapperNextS(); Run(0.6f);
        Assert.True(ui.ranking.gameObject.activeSelf && !ui.finalpoints.gameObject.activeSelf);
        ui.WrapperExitGame(); Run(0.6f);
        Assert.Equal("epica_menu_UI", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsTimeAndSwitchesTheControlMode()
    {
        Race("Race");
        Step();
        pc.WrapperPause(true);
        Run(0.25f);
        // Partway through the half-second fade, the panel is partly visible.
        Assert.True(pc.cgPause.gameObject.activeSelf && pc.cgPause.alpha > 0.1f && pc.cgPause.alpha < 0.9f);
        Run(0.3f);
        Assert.Equal((0f, 1f), (Time.timeScale, pc.cgPause.alpha));
        pc.ChanceGameMode("Joystick");
        // Joystick mode shows its button fully and dims the gyro button to alpha 0.5 with x scale
        // -0.75.
        Assert.Equal((1f, 0.5f, -0.75f), (pc.joyBtn.alpha, pc.gyroBtn.alpha, pc.gyroBtn.GetComponent<RectTransform>().localScale.x));
        Assert.Equal(("Joystick", "Race"), (PlayerPrefs.GetString("ControlMode"), PlayerPrefs.GetString("GameMode")));
        pc.WrapperPause(false);
        // Unpausing restores time at once, and the panel then fades out.
        Assert.Equal(1f, Time.timeScale);
        Run(0.6f);
        Assert.False(pc.cgPause.gameObject.activeSelf);
        pc.WrapperMenu(); Run(0.6f);
        Assert.Equal("epica_menu_UI", Application.loadedLevelName);
    }

    [Fact]
    public void PickupsGivePointsAndTheThirdPackageAWeapon()
    {
        Race("Race");
        Run(0.6f);
        Assert.Equal(24, PlayerPrefs.GetString("Coin").Length);
        // Coins give 10 and packages 20. The medals give 800, 500 and 200, and the time bonus is
        // at most 400.
        Assert.Equal((10, 20, 800, 500, 200, 400), (coins[1].pointsC, packs[2].pointsC, ui.Goldpoints, ui.Silverpoints, ui.Bronzepoints, ui.maxpoinst));
        coins[0].SendMessage("OnTriggerEnter", playCol);
        // The coin's mesh, collider and sparkles switch off while its sound plays.
        Assert.True(coins[0].soundObj.isPlaying && GameObject.Find("Burst(Clone)"));
        Assert.False(coins[0].GetComponentInChildren<Renderer>().enabled || coins[0].GetComponent<Collider>().enabled || coins[0].transform.Find("Sparkles").gameObject.activeSelf);
        var opponent = Make("Opponent", null, typeof(BoxCollider)).GetComponent<Collider>(); opponent.tag = "OppCol";
        // An OppCol-tagged collider also takes a coin. That coin is gone within 0.3 s, while the
        // player's lasts until 0.6 s.
        coins[1].SendMessage("OnTriggerEnter", opponent);
        Run(0.3f);
        Assert.True(coins[0] && !coins[1]);
        Run(0.3f);
        Assert.False(coins[0]);
        foreach (var p in packs) p.SendMessage("OnTriggerEnter", playCol);
        // One coin and three packages give 10 + 3 × 20 = 70.
        Assert.Equal(("70", 70), (ui.pointTex.text, ui.points));
        pc.WrapperReset();
        // The third package equips exactly one weapon among slots 0 to 9.
        Assert.Single(Enumerable.Range(0, 10), i => PlayerPrefs.GetString("SelectedWeapon" + i) == "Yes");
        Run(0.6f);
        // Reset reloads the same level, which destroys the old HUD.
        Assert.True(Application.loadedLevelName == "CarRaceA" && !ui);
    }

    [Fact]
    public void ThunderHitShowsTheElectrifyEffect()
    {
        Race("Race");
        Step();
        var bolt = Make("Thunder", null, typeof(SphereCollider), typeof(AudioSource), typeof(ThunderIm)).GetComponent<ThunderIm>();
        bolt.TD = bolt.GetComponent<AudioSource>(); bolt.C_C = cp.C_C; bolt.burn = new Material((Shader)null);
        bolt.SendMessage("OnTriggerEnter", playCol);
        Assert.True(ui.electrify.gameObject.activeSelf);
        Run(1f);
        // The electrify image fades over about two seconds and then hides.
        Assert.InRange(ui.electrify.color.a, 0.1f, 0.9f);
        Run(1.1f);
        Assert.False(ui.electrify.gameObject.activeSelf);
    }

    // The rules the finish rests on.

    [Theory]
    [InlineData(1, 1, "Gold", 800 + 400)]      // within the target time (0:02): the full time bonus
    [InlineData(2, 4, "Silver", 500 + 200)]    // up to 3 s late
    [InlineData(3, 7, "Bronze", 200 + 100)]    // up to 6 s late
    [InlineData(1, 10, "Gold", 800 + 0)]       // up to 9 s late
    [InlineData(1, 13, "Gold", 800)]           // later: no time bonus
    [InlineData(4, 1, "", 0)]                  // 4th: no medal, no place points
    public void PointsFollowThePlaceAndTheTime(int place, int seconds, string medal, int points)
    {
        Race("Race");
        // The clock starts after the 9.2 s intro, so the timer reads exactly the row's seconds.
        Run(9.2f + seconds);
        Assert.Equal("00:" + seconds.ToString("00"), ui.timeTxt.text);
        // The place is zero-based. For example, row two finishes 2nd at 4 s, 2 s past the target,
        // which gives Silver 500 + 200.
        ui.EndChargame(place - 1, 7);
        Assert.Equal((medal, points, points), (PlayerPrefs.GetString("M_Easy1"), ui.points, PlayerPrefs.GetInt("Points")));
        Run(3f);
        Assert.True(ui.finalTime.gameObject.activeSelf && ui.finalTimeText.text != "");
    }

    [Theory]
    [InlineData(0, 300, 1200, 1500)]           // the level's first result adds to the total
    [InlineData(1000, 1500, 1200, 1700)]       // a higher one takes the kept best's place in the total
    [InlineData(1300, 1500, 1300, 1500)]       // a lower one changes nothing
    public void LevelBestKeptOnlyWhenHigherAndMenuShowsTotal(int best, int total, int keptBest, int keptTotal)
    {
        // Every row finishes first at 0:00, for 800 + 400 = 1200. In row two this beats the kept
        // 1000, so the total becomes 1500 - 1000 + 1200 = 1700.
        Race("Race");
        PlayerPrefs.SetInt("easy1", best); PlayerPrefs.SetInt("Points", total);
        Run(9.2f);
        ui.EndChargame(0, 7);
        Assert.Equal((keptBest, keptTotal), (PlayerPrefs.GetInt("easy1"), PlayerPrefs.GetInt("Points")));
        // The menu's LoadPoints then reads the kept total.
        Application.LoadLevel("epica_menu_UI"); Step();
        var menu = Make<LoadPoints>(); menu.scoreTxt = Make<Text>();
        Step();
        Assert.Equal(keptTotal.ToString(), menu.scoreTxt.text);
    }

    [Theory]
    [InlineData("Practice", -1, 0)]            // no clock: nothing stored
    [InlineData("Clock", -1, 3)]               // no best time yet: this one is kept
    [InlineData("Clock", 5, 3)]                // faster: it replaces the best
    [InlineData("Clock", 2, 2)]                // slower: the best stays
    public void PracticeAndClockHideTheHudClockKeepsAFasterBest(string mode, int best, int kept)
    {
        Race(mode);
        // Both modes hide laps, place, points, the icon, the weapon-use panel and the ObjEsce
        // objects, and disable the change button.
        Assert.False(ui.Lap.enabled || ui.pos.enabled || ui.pointTex.enabled || rcs.iconUI.activeSelf || rcs.changeW.interactable);
        Assert.False(rcs.useW.transform.parent.gameObject.activeSelf || rcs.ObjEsce.Any(o => o.activeSelf));
        // Only Clock shows the timer. Clock runs one lap against one AI, while Practice has
        // 10000000 laps and no AI.
        Assert.Equal((mode == "Clock", Color.gray, mode == "Clock" ? 1 : 10000000), (ui.timeTxt.enabled, rcs.changeW.image.color, eg.Laps));
        Assert.Equal(mode == "Clock" ? 1 : 0, UnityEngine.Object.FindObjectsOfType<CarAI>().Length);
        // BeastTimeS holds the best seconds. Rows without a best leave it unset, and GetInt then
        // reads 0.
        if (best >= 0) { PlayerPrefs.SetInt("BeastTimeM", 0); PlayerPrefs.SetInt("BeastTimeS", best); }
        Run(9.2f);
        Cross(player);
        if (mode == "Clock") for (int i = 0; i < 2; i++) Cross(ui.Car1[0].GetComponent<Collider>());   // the opponent finishes first
        Run(3f);
        Cross(player);                                            // Clock: the second crossing ends it
        // Only Clock ends, at 00:03. It shows the final time with Again but not Next, and stops
        // the car.
        Assert.Equal(mode == "Clock", ui.finalTimeText.text == "00:03" && ui.finalTime.gameObject.activeSelf && ui.fTimeAgainBtn.activeSelf && !ui.fTimeNextBtn.activeSelf && !vc.CanMove);
        Run(1.1f);
        // A best of 5 s is replaced by 3, a best of 2 stays, and Practice stores nothing.
        Assert.Equal(kept, PlayerPrefs.GetInt("BeastTimeS"));
        ui.WrapperAgain(); Run(0.6f);
        Assert.True(Application.loadedLevelName == "CarRaceA" && !ui);
    }

    // The avatar and the podium.

    AvatarControl Avatars()
    {
        // The male and female bodies start inactive, each with a skin renderer and two hairs,
        // clothes and helmets. Index 1 gives yellow skin and red hair, and there are three
        // character prefabs.
        var ac = Make<AvatarControl>("Avatars");
        GameObject Off(string n, Transform t, params Type[] ts) { var g = Make(n, t, ts); g.SetActive(false); return g; }
        GameObject[] Parts(GameObject body, string n) => Many(2, i => Off(n + i, body.transform, typeof(MeshRenderer)));
        ac.Mavatar = Off("MaleAvatar", ac.transform, typeof(Animator)); ac.Favatar = Off("FemaleAvatar", ac.transform, typeof(Animator));
        ac.mAvatarSkin = Make<MeshRenderer>("Skin", ac.Mavatar.transform); ac.fAvatarSkin = Make<MeshRenderer>("Skin", ac.Favatar.transform);
        ac.mhair = Parts(ac.Mavatar, "Hair"); ac.mcloth = Parts(ac.Mavatar, "Cloth"); ac.mhelmet = Parts(ac.Mavatar, "Helmet");
        ac.fhair = Parts(ac.Favatar, "Hair"); ac.fcloth = Parts(ac.Favatar, "Cloth"); ac.fhelmet = Parts(ac.Favatar, "Helmet");
        ac.mskincolor = ac.fskincolor = new[] { Color.white, Color.yellow }; ac.mhaircolor = ac.fhaircolor = new[] { Color.black, Color.red };
        ac.Char = Many(3, i => { var c = Make("Char" + i, null, typeof(Animator)); Make<MeshRenderer>("Mesh", c.transform); return Host.Prefab(c); });
        return ac;
    }

    [Fact]
    public void AvatarFromPrefsAndSelectedCharacterDrives()
    {
        // Every choice is 1, so the female shows hair, cloth and helmet 1 with yellow skin and red
        // hair.
        foreach (var k in new[] { "Skin", "Hair", "ColorHair", "Cloth" }) PlayerPrefs.SetInt(k, 1);
        PlayerPrefs.SetString("Genre", "Female"); PlayerPrefs.SetInt("SelectedChar", 2);
        var ac = Avatars();
        var body = ac.Favatar;
        var driver = Make<CarControllerPlayer>("Body", Make<Car_Controller>().transform);
        Step();
        Assert.True(ac.fhair[1].activeSelf && ac.fcloth[1].activeSelf && ac.fhelmet[1].activeSelf && !ac.fhair[0].activeSelf);
        Assert.Equal((Color.yellow, Color.red), (ac.fAvatarSkin.material.color, ac.fhair[1].GetComponent<Renderer>().material.color));
        Assert.False(body.activeSelf || ac.Mavatar.activeSelf);
        // SelectedChar 2 puts a Char2 clone under the body's parent in place of the female body,
        // which stays hidden.
        Assert.True(ac.Favatar.name == "Char2(Clone)" && ac.Favatar.transform.parent == body.transform.parent);
        Assert.Same(ac.Favatar.GetComponent<Animator>(), driver.Driver);
        var mesh = ac.Favatar.GetComponentInChildren<Renderer>();
        var own = mesh.material;
        mesh.material = new Material((Shader)null);
        // ClearMats puts back the renderer's own material after another one was set.
        ac.ClearMats();
        Assert.Same(own, mesh.material);
    }

    [Fact]
    public void PodiumPlacesAvatarBolitasAndCharacters()
    {
        PlayerPrefs.SetString("Genre", "Male");
        var pod = Make<podiumController>("PodiumControl"); pod.AC = Avatars();
        var stage = Make("Stage").transform;
        Transform At(string n, float x) { var t = Make(n, stage).transform; t.localPosition = new Vector3(x, 1, 0); return t; }
        // The slots sit at x 0, -2 and 2, with the camera target at 5 and its start at 20. The
        // other markers start at 9.
        pod.fpPos = At("First", 0); pod.spPos = At("Second", -2); pod.tpPos = At("Third", 2); pod.camPos = At("CamPos", 5); pod.camStartPos = At("CamStart", 20);
        pod.bolitaA = At("BolitaA", 9); pod.bolitaB = At("BolitaB", 9); pod.avatar = At("Avatar", 9); pod.characters = new[] { At("Croc", 9), At("Fox", 9) };
        pod.podium = Make("Podium");
        foreach (var t in pod.characters.Append(pod.avatar).Append(pod.bolitaA).Append(pod.podium.transform)) t.gameObject.SetActive(false);
        pod.idChar = new[] { 4, 5 }; pod.RAC = new RuntimeAnimatorController(); pod.places = new[] { 0, 1, 2 };
        pod.cam = Make("Camera", null, typeof(CarCam)).transform; Make<Camera>("Lens", pod.cam);
        Step();
        var me = GameObject.Find("MaleAvatar(Clone)").transform;
        Assert.True(pod.podium.activeSelf && me.position == pod.fpPos.position && me.GetComponent<Animator>().runtimeAnimatorController == pod.RAC);
        // The bolitas are placed at x -2.5 and -1.5, beside the second slot.
        Assert.True(pod.bolitaA.gameObject.activeSelf && pod.bolitaA.localPosition == new Vector3(-2.5f, 1, 0) && pod.bolitaB.localPosition == new Vector3(-1.5f, 1, 0));
        // With these places and ids, character 0 stands on the third slot, and character 1 and the
        // avatar marker stay hidden.
        Assert.Equal(new[] { true, false, false }, new[] { pod.characters[0], pod.characters[1], pod.avatar }.Select(t => t.gameObject.activeSelf && t.localPosition == pod.tpPos.localPosition));
        Run(1.1f);
        // After 1.1 s the camera stops following and sits at the camera slot under the stage.
        Assert.True(!pod.cam.GetComponent<CarCam>().enabled && pod.cam.parent == stage && pod.cam.localPosition == pod.camPos.localPosition);
    }
}
