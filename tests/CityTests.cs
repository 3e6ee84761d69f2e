/*
 * Tests the city part by building a "Game" object that holds GameController and its subsystems,
 * stepping the host frame by frame, and checking what the subsystems have done. City wires each
 * subsystem field of GameController by hand. It gives the audio controller six named clips, and it
 * gives each van an AudioSource and an "Exhaust" child with a ParticleSystem. Error log messages
 * are collected through the static Application.logMessageReceived event, which the constructor
 * subscribes to and Dispose leaves before the base cleanup. The tests then press keys, run time
 * and assert engine states, clip names, smoke, camera placement, home levels and stop light
 * phases.
 */
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The city part: GameController, its subsystems, the vans, the homes and the stop lights.</summary>
public class CityTests : SceneTest, System.IDisposable
{
    /// <summary>
    /// Only error messages land here, because Log drops the other log types. The start test reads
    /// this list to see which subsystem failed.
    /// </summary>
    readonly List<string> errors = new List<string>();
    public CityTests() { Application.logMessageReceived += Log; }
    void Log(string message, string trace, LogType type) { if (type == LogType.Error) errors.Add(message); }
    /// <summary>
    /// The event is static, so a handler left on it would go on collecting errors from later tests.
    /// </summary>
    public new void Dispose() { Application.logMessageReceived -= Log; base.Dispose(); }

    /// <summary>The "Game" object with GameController and its subsystems (camera apart), and vans with an exhaust.</summary>
    static GameController City(int vans = 1)
    {
        var game = Make("Game", null, typeof(GameController), typeof(CarsController), typeof(AudioController), typeof(GuiController),
            typeof(GuiDialogs), typeof(CrowdController), typeof(DecoController), typeof(SceneController), typeof(ScoringController), typeof(SmokingController));
        var gc = game.GetComponent<GameController>();
        gc.carsCon = game.GetComponent<CarsController>(); gc.audioCon = game.GetComponent<AudioController>();
        gc.guiCon = game.GetComponent<GuiController>(); gc.guiDial = game.GetComponent<GuiDialogs>();
        gc.crowdCon = game.GetComponent<CrowdController>(); gc.decoCon = game.GetComponent<DecoController>();
        gc.sceneCon = game.GetComponent<SceneController>(); gc.scoreCon = game.GetComponent<ScoringController>();
        gc.smokeCon = game.GetComponent<SmokingController>();
        // The camera controller sits on its own "Main Camera" object, apart from "Game".
        gc.camCon = Make<CameraController>("Main Camera");
        // The sound tests time against these clips. For example, 0.6 s after E the 0.5 s first
        // start clip has given way to BusMotorStart12.
        gc.audioCon.clips = new[] { Clip(0.5f, "BusMotorStart11"), Clip(1f, "BusMotorStart12"), Clip(1f, "BusMotorIdling10"),
            Clip(1f, "BusMotorRunning10"), Clip(0.5f, "BusMotorStop10"), Clip(0.5f, "BusMotorBraking10") };
        gc.guiCon.messageText = Make<Text>("Message");
        gc.carsCon.fpsText = Make<Text>("Fps");
        gc.carsCon.vans = new VanController[vans];
        for (int i = 0; i < vans; i++)
        {
            var van = Make("Van" + i, null, typeof(VanController), typeof(AutoController), typeof(AudioSource));
            // This child holds the ParticleSystem that the smoke test finds with
            // GetComponentInChildren.
            Make("Exhaust", van.transform, typeof(ParticleSystem));
            gc.carsCon.vans[i] = van.GetComponent<VanController>();
        }
        return gc;
    }

    /// <summary>
    /// Compares only r, g and b by the sum of their absolute differences; alpha is ignored.
    /// </summary>
    static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 1e-3f, $"expected {expected}, got {actual}");

    static AudioSource Sound(VanController van) => van.GetComponent<AudioSource>();
    /// <summary>
    /// Gives an empty string when nothing plays, so an assert can compare clip names directly.
    /// </summary>
    static string Playing(VanController van) => Sound(van).isPlaying ? Sound(van).clip.name : "";

    [Fact]
    public void StartWritesTheSettingsFillsTheMasksAndStartsEverySubsystemLoggingAFailingOne()
    {
        // Each setting is preset to the opposite of what Start is expected to write, so every
        // later assert shows a real write. Android is expected to come out as Platform.iANDROID.
        Application.platform = RuntimePlatform.Android;
        Game.Basics.platform = Platform.iUNKNOWN; Game.Grafix.useGroundDecoration = Game.Grafix.useShadowSprites = false;
        Game.Audio.disabled = true; Game.Controls.fingersUsed = 0; AudioListener.volume = 0;
        var gc = City();
        Object.DestroyImmediate(gc.carsCon.vans[0].GetComponent<AutoController>());   // the cars cannot start
        // Start is expected to clear this leftover message to "".
        GuiMessager.message = "old";
        Host.Step();
        Assert.Equal(Platform.iANDROID, Game.Basics.platform);
        Assert.Equal((SystemInfo.graphicsPixelFillrate, SystemInfo.graphicsShaderLevel), (Game.Grafix.fillRate, Game.Grafix.shaderLevel));
        Assert.True(Game.Grafix.useShadowSprites && Game.Grafix.useGroundDecoration && Game.Controls.touchSupport);
        Assert.Equal(1, Game.Controls.fingersUsed);
        Assert.False(Game.Audio.disabled);
        Assert.Equal(1 << 8, LayerMasks.iGroundOnly);                                  // ProjectSettings/TagManager.asset
        // 0xff << 8 sets the bits of layers 8 to 15, the value 65280.
        Assert.Equal(0xff << 8, LayerMasks.iStructureTrigger);
        // Clearing the Car layer's bit from iStructureAny must give iStructureNotCar.
        Assert.Equal(LayerMasks.iStructureAny & ~(1 << LayerMask.NameToLayer("Car")), LayerMasks.iStructureNotCar);
        Assert.Contains(errors, e => e.StartsWith("GameCon.Start CarsController failed"));
        // Exactly one GameCon.Start error is expected: only the cars controller fails, and the
        // other subsystems still start.
        Assert.Single(errors, e => e.StartsWith("GameCon.Start"));
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(gc.guiCon.messageText, GuiMessager.output);                         // the others started
        Assert.Equal("", GuiMessager.message);                                            // GuiMessager reset
    }

    [Fact]
    public void UpdateRunsTheCarsThenTheMessageAndFpsTexts()
    {
        var gc = City();
        Host.Step();
        GuiMessager.message = "Press E";
        Host.PressKey(KeyCode.E);
        // A 1/30 s frame must show "30 FPS", and the key pressed before it must start the engine
        // in that same frame.
        Host.Step(1 / 30f);
        Assert.Equal(AutoEngineState.Starting, gc.carsCon.vans[0].engine.state);
        Assert.Equal("Press E", gc.guiCon.messageText.text);
        Assert.Equal("30 FPS", gc.carsCon.fpsText.text);
    }

    [Fact]
    public void CarsMasterFindsTheGameCarsControllerAndGivesTheSelectedAuto()
    {
        // A "Game" object without a CarsController makes init log that error.
        var game = new GameObject("Game");
        CarsMaster.init();
        Assert.Contains("CarsMaster.init() CarsController not found", errors);
        Object.DestroyImmediate(game);
        var gc = City(2);
        Host.Step();
        Assert.Same(gc.carsCon, CarsMaster.ccon);
        Assert.Same(gc.carsCon.vans[0].GetComponent<AutoController>(), CarsMaster.getCurrentAuto());
        // Changing the selection must change what getCurrentAuto returns, now the second van's ac.
        gc.carsCon.selected.auto = gc.carsCon.vans[1];
        Assert.Same(gc.carsCon.vans[1].ac, CarsMaster.getCurrentAuto());
    }

    [Fact]
    public void CarsControllerStartsTheVansSelectsTheFirstAndReadsKeyEEachFrame()
    {
        var gc = City(2);
        var cars = gc.carsCon;
        Host.Step();
        // The ids follow the order of the vans array.
        Assert.Equal(new[] { 0, 1 }, new[] { cars.vans[0].ac.id, cars.vans[1].ac.id });
        Assert.Same(cars.vans[1].GetComponent<AutoController>(), cars.vans[1].ac);
        Assert.Same(cars.vans[0], cars.selected.auto);
        Host.PressKey(KeyCode.E);
        Host.Step();
        Assert.True(cars.actions.keyE.down);
        Host.Step();
        // keyE.down holds only on the frame of the press. The default step is expected to read as
        // 60 FPS.
        Assert.False(cars.actions.keyE.down);
        Assert.Equal("60 FPS", cars.fpsText.text);
    }

    [Fact]
    public void EOnTheSelectedVanStartsAndStopsItsEngineWithSoundsAndSmoke()
    {
        var gc = City(2);
        VanController van = gc.carsCon.vans[0], other = gc.carsCon.vans[1];
        var smoke = van.GetComponentInChildren<ParticleSystem>();
        Host.Step();
        Host.PressKey(KeyCode.E);
        Host.Step();
        Assert.Equal(AutoEngineState.Starting, van.engine.state);
        Assert.Equal("BusMotorStart11", Playing(van));
        Assert.Equal(SmokeState.Wakeup, van.exhaust.state);
        // 0.6 s after E, the second start clip plays.
        Host.Run(0.6f);
        Assert.Equal("BusMotorStart12", Playing(van));
        // In all, 2.1 s after E the engine runs and idles, and the exhaust is active.
        Host.Run(1.5f);
        Assert.Equal(AutoEngineState.Running, van.engine.state);
        Assert.Equal("BusMotorIdling10", Playing(van));
        Assert.True(smoke.isPlaying && smoke.enableEmission);
        Assert.Equal(SmokeState.Active, van.exhaust.state);
        // E acts only on the selected van, so the second van stays off and silent.
        Assert.Equal(AutoEngineState.Off, other.engine.state);                          // another van's E does nothing
        Assert.Equal("", Playing(other));
        Host.PressKey(KeyCode.E);
        Host.Step();
        Assert.Equal(AutoEngineState.Stopping, van.engine.state);
        Assert.Equal("BusMotorStop10", Playing(van));
        Assert.False(smoke.enableEmission);
        // 1.1 s after the stopping E, the engine is off, the smoke has stopped and the exhaust
        // sleeps.
        Host.Run(1.1f);
        Assert.Equal(AutoEngineState.Off, van.engine.state);
        Assert.False(smoke.isPlaying);
        Assert.Equal(SmokeState.Asleep, van.exhaust.state);
    }

    [Fact]
    public void RunningSoundFollowsTheSpeedAndBrakesWhenItDrops()
    {
        var gc = City();
        var van = gc.carsCon.vans[0];
        Host.Step();
        // Forcing Running skips the start sequence, so the next frame idles.
        van.engine.state = AutoEngineState.Running;
        Host.Step();
        Assert.Equal("BusMotorIdling10", Playing(van));
        // Each step moves the van 1 unit along z, giving it a speed that switches to the running
        // clip.
        for (int i = 1; i <= 3; i++) { van.transform.position = new Vector3(0, 0, i); Host.Step(); }
        Assert.Equal("BusMotorRunning10", Playing(van));
        Host.Step();                                                                       // stands: speed drops
        Assert.Equal("BusMotorBraking10", Playing(van));
        // After the 0.6 s braking phase, the idling clip returns.
        Host.Run(0.6f);
        Assert.Equal("BusMotorIdling10", Playing(van));
    }

    [Fact]
    public void EWhileStartingIsDropped()
    {
        var van = City().carsCon.vans[0];
        Host.Step();
        Host.PressKey(KeyCode.E);
        Host.Step();
        // A second E while the engine is starting must neither stop nor restart it. It still runs
        // 2.1 s after the first E.
        Host.PressKey(KeyCode.E);
        Host.Step();
        Assert.Equal(AutoEngineState.Starting, van.engine.state);
        Host.Run(2.1f);
        Assert.Equal(AutoEngineState.Running, van.engine.state);
    }

    /// <summary>
    /// Moves one unit along x on each Update, so after one step the van is at (1, 0, 0).
    /// </summary>
    class Mover : MonoBehaviour { public void Update() => transform.position += new Vector3(1, 0, 0); }

    [Fact]
    public void CameraFollowsTheSelectedVanAfterTheCarsMoved()
    {
        var gc = City();
        var van = gc.carsCon.vans[0];
        // A 90 degree turn about y makes the van face +x. The expected camera at (-7, 4, 0) is 8
        // units behind the moved van at x = 1 and 4 above it, so the camera must follow after the
        // move in the same frame.
        van.transform.rotation = Quaternion.Euler(0, 90, 0);
        van.gameObject.AddComponent<Mover>();
        Host.Step();
        Assert.Equal(new Vector3(1, 0, 0), van.transform.position);
        Assert.True((new Vector3(-7, 4, 0) - gc.camCon.transform.position).magnitude < 1e-3f, gc.camCon.transform.position.ToString());
        Assert.True(Vector3.Angle(gc.camCon.transform.forward, van.transform.position - gc.camCon.transform.position) < 0.1f);
    }

    [Fact]
    public void HomeAppliesItsLevelsAndGivesTheLeapCosts()
    {
        var gc = City();
        var home = Make<HomeController>("Home");
        gc.sceneCon.homes = new[] { home };
        // Each entry is three comma-separated numbers. The expected leap costs match the first
        // number at the selected level minus the first at the current level: 250 − 0 = 250 and 300
        // − 120 = 180.
        home.protectCosts = new[] { "0,0,1", "100,25,1.5", "250,50,2", "500,100,3" };
        home.maintainCosts = new[] { "0,10,1", "50,40,1", "120,70.5,1", "300,100,1" };
        // Out of range on purpose: it is expected to be kept to 0 and written back.
        home.protectLevel = -2;
        // 75 lies between the second fields 70.5 and 100. The expected result is level 2 with
        // percent 70, and 70 is written back to maintainPercent.
        home.maintainPercent = 75;
        var culture = CultureInfo.CurrentCulture;
        // With de-DE, "70.5" must still be read with a point, or the maintain level would come out
        // differently.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");                           // a comma decimal separator
        try { Host.Step(); }                                                              // the scene starts its homes
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal((0, 0), (home.protect.level, home.protect.percent));
        Assert.Equal(0, home.protectLevel);                                               // written back, kept to 0..3
        Assert.Equal((2, 70, 70), (home.maintain.level, home.maintain.percent, home.maintainPercent));
        home.protect.select.level = 2;
        home.maintain.select.level = 3;
        Assert.Equal(250f, home.getLevelLeapCosts(PanelType.Protect));
        Assert.Equal(180f, home.getLevelLeapCosts(PanelType.Maintain));
        // The About panel has no level leap, so its cost is 0.
        Assert.Equal(0f, home.getLevelLeapCosts(PanelType.About));
    }

    [Fact]
    public void SceneCyclesTheStopLightsWithTheirDurations()
    {
        var gc = City();
        var crossing = Make("Crossing").transform;
        var lights = Make("Lights", crossing).transform;
        // Builds a lamp under "Lights" at the given x with a dim color, so the test can tell a lit
        // lamp by a channel above 0.8.
        MeshRenderer Lamp(string name, float x, Color c)
        {
            var r = Make(name, lights, typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            r.transform.position = new Vector3(x, 0, 0); r.sharedMaterial.color = c;
            return r;
        }
        var lamps = new[] { Lamp("Rot", 0, new Color(0.5f, 0, 0)), Lamp("Gelb", 1, new Color(0.5f, 0.5f, 0)), Lamp("Gruen", 2, new Color(0, 0.5f, 0)) };
        var source = Make<Light>("Quelle", lights);
        gc.sceneCon.stopLightObjects = new[] { crossing };
        // The expected phases last red 3 s, red and yellow 1 s, green 3 s and yellow 1 s. So x is
        // the short phase, y the long one, and a cycle takes 8 s.
        gc.sceneCon.stopLights = new[] { new StopLights { phaseDuration = new Vector2(1, 3) } };
        var seen = new List<string>();
        for (float t = 0; t < 16; t += Host.FrameTime)
        {
            Host.Step();
            string lit = string.Concat(lamps[0].material.color.r > 0.8f ? "R" : "", lamps[1].material.color.g > 0.8f ? "Y" : "", lamps[2].material.color.g > 0.8f ? "G" : "");
            // Records only changes of the lit set, with the rounded time and the light source's x,
            // for example "RY@3 x0.5" with the source halfway between red at 0 and yellow at 1.
            if (seen.Count == 0 || seen[seen.Count - 1].Split('@')[0] != lit) seen.Add(lit + "@" + Mathf.Round(Time.time) + " x" + source.transform.position.x);
        }
        Assert.Equal(new[] { "R@0 x0", "RY@3 x0.5", "G@4 x2", "Y@7 x1", "R@8 x0", "RY@11 x0.5", "G@12 x2", "Y@15 x1" }, seen);   // the source between the lit lamps
        Near(new Color(0.9f, 0.9f, 0), lamps[1].material.color);                          // yellow lit at 1.8x
        // An unlit lamp is expected back at its own dim color.
        Near(new Color(0.5f, 0, 0), lamps[0].material.color);
        // The light source is expected to take the lit lamp's color.
        Near(new Color(0.9f, 0.9f, 0), source.color);
    }
}
