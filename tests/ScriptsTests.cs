/*
 * Checks the effect, demo and scene scripts one at a time. Each test builds its objects with Make,
 * sets their fields and advances the host with Step (one frame) or Run (seconds, with an optional
 * frame length). It then compares positions, flags and animator parameters with timings worked out
 * by hand. Near compares vectors within a tolerance. Effect builds a particleController while
 * inactive and activates it last, so its startup sees every field already set. Tests that change
 * static state, such as CFX_Demo_RotateCamera.rotating, restore it in finally.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static particleController.effectType;

/// <summary>The effects and scene scripts, each run through the host.</summary>
public class ScriptsTests : SceneTest
{
    /// <summary>
    /// Passes when the distance between the two vectors is at most the tolerance, and the failure
    /// message shows both values.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f) =>
        Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");

    [Fact]
    public void AutoStopLoopedEffectStopsItsParticlesAndTranslateOnceAfterTheDuration()
    {
        var fx = Make("Fx", null, typeof(ParticleSystem), typeof(CFX_AutoStopLoopedEffect), typeof(CFX_Demo_Translate));
        var ps = fx.GetComponent<ParticleSystem>();
        var move = fx.GetComponent<CFX_Demo_Translate>();
        fx.GetComponent<CFX_AutoStopLoopedEffect>().effectDuration = 1f;
        // Toggling the object runs OnEnable again after the duration is set, so the one-second
        // timer starts from here.
        fx.SetActive(false); fx.SetActive(true); // the duration set in the inspector counts from the enable
        ps.Play();
        Host.Run(0.9f);
        Assert.True(ps.isPlaying && move.enabled);
        Host.Run(0.2f);
        Assert.False(ps.isPlaying || move.enabled);
        // Playing again after the stop is not stopped a second time: a 2-second run leaves both
        // running, because the stop fires once per enable.
        ps.Play(); move.enabled = true;
        Host.Run(2f);
        Assert.True(ps.isPlaying && move.enabled); // once per enable
        // A new enable arms the timer again, so the particles stop after another second.
        fx.SetActive(false); fx.SetActive(true);
        Host.Run(1.1f);
        Assert.False(ps.isPlaying);
    }

    [Fact]
    public void AutoStopLoopedEffectNeverStopsWithNoDuration()
    {
        var fx = Make("Fx", null, typeof(ParticleSystem), typeof(CFX_AutoStopLoopedEffect));
        // A duration of zero means no stop at all, even after five seconds of play.
        fx.GetComponent<CFX_AutoStopLoopedEffect>().effectDuration = 0;
        fx.SetActive(false); fx.SetActive(true);
        fx.GetComponent<ParticleSystem>().Play();
        Host.Run(5f);
        Assert.True(fx.GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void DemoRandomDirTurnsEachEffectWithinItsRanges()
    {
        var angles = Enumerable.Range(0, 20).Select(i =>
        {
            var go = new GameObject("Fx" + i);
            // The object is inactive while its ranges are set, so the Awake that runs on
            // activation uses them.
            go.SetActive(false);
            var r = go.AddComponent<CFX_Demo_RandomDir>();
            r.min = new Vector3(10, 20, 30); r.max = new Vector3(20, 40, 60);
            go.SetActive(true); // Awake
            return go.transform.eulerAngles;
        }).ToList();
        // Each angle lies within min and max, with 0.01 of slack for float rounding; since Unity
        // reports Euler angles from 0 to 360, these positive ranges compare directly.
        Assert.All(angles, a => Assert.True(a.x >= 9.99f && a.x <= 20.01f && a.y >= 19.99f && a.y <= 40.01f && a.z >= 29.99f && a.z <= 60.01f, a.ToString()));
        // Twenty draws that are not all equal show that the turn is random and not fixed.
        Assert.True(angles.Distinct().Count() > 1);
    }

    [Fact]
    public void DemoRotateCameraTurnsAroundItsCenterWhileRotating()
    {
        var cam = Make<CFX_Demo_RotateCamera>("Camera");
        cam.rotationCenter = new GameObject("Center").transform;
        cam.rotationCenter.position = new Vector3(0, 0, 5);
        cam.transform.position = new Vector3(10, 2, 5);
        Host.Run(1f); // 30 degrees around world up
        // Turning (10, 2, 5) by 30 degrees around a vertical axis through (0, 0, 5) gives about
        // (8.66, 2, 0): x becomes 10·cos 30° and z becomes 5 − 10·sin 30°.
        Near(new Vector3(10 * Mathf.Cos(30 * Mathf.Deg2Rad), 2, 5 - 10 * Mathf.Sin(30 * Mathf.Deg2Rad)), cam.transform.position);
        Assert.Equal(30f, cam.transform.eulerAngles.y, 2);
        // The flag is static and shared by every camera, so it is set back in finally.
        CFX_Demo_RotateCamera.rotating = false;
        try
        {
            var at = cam.transform.position;
            Host.Run(1f);
            Near(at, cam.transform.position);
        }
        finally { CFX_Demo_RotateCamera.rotating = true; }
    }

    [Fact]
    public void DemoTranslateStartsAtARandomTurnAndMovesAlongItsAxis()
    {
        var t = Make<CFX_Demo_Translate>("Fx");
        // The object spins around Y and moves at 6 units/s along its forward axis, so after one
        // second it sits 6 units along its own forward from the origin.
        t.rotation = Vector3.up; t.axis = Vector3.forward; t.speed = 6;
        Host.Run(1f);
        var e = t.transform.localEulerAngles;
        Assert.Equal(0f, e.x, 3); Assert.Equal(0f, e.z, 3); // only the Y angle is randomised
        Near(t.transform.forward * 6, t.transform.position, 0.01f);
    }

    [Fact]
    public void CameraFacingBillboardFollowsTheMainCamera()
    {
        var cam = Make<Camera>("Main Camera");
        // The billboard finds the camera by its MainCamera tag, so the tag must be set.
        cam.tag = "MainCamera";
        var board = Make<CameraFacingBillboard>("Board").transform;
        board.position = new Vector3(3, 1, 7);
        foreach (var turn in new[] { new Vector3(20, 40, 0), new Vector3(0, -90, 10) })
        {
            cam.transform.eulerAngles = turn;
            Host.Step();
            // The board faces the same way as the camera looks, so its forward is the camera's
            // forward reversed and its up matches the camera's up, for both test angles.
            Near(-cam.transform.forward, board.forward);
            Near(cam.transform.up, board.up);
        }
    }

    [Fact]
    public void PathsDrawsAClosedLoopThroughItsNodes()
    {
        var path = Make<Paths>("Path");
        path.lineColor = Color.red;
        var p = new[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(10, 0, 10) };
        foreach (var v in p) Make("Node", path.transform).transform.localPosition = v;
        // Gizmos.drawn records every draw call; it is cleared first so only this path's shapes are
        // checked.
        Gizmos.drawn.Clear();
        path.SendMessage("OnDrawGizmos"); // as the editor does
        var lines = Gizmos.drawn.Where(s => s.kind == "Line").Select(s => (s.from, s.to));
        // The first line runs from the last node back to the first, then each node links to the
        // next: with three nodes that makes three lines, (10,0,10)→(0,0,0), (0,0,0)→(10,0,0) and
        // (10,0,0)→(10,0,10).
        Assert.Equal(new[] { (p[2], p[0]), (p[0], p[1]), (p[1], p[2]) }, lines);
        // Each node also gets a wire sphere of radius 0.3, in child order.
        Assert.Equal(p, Gizmos.drawn.Where(s => s.kind == "WireSphere" && s.radius == 0.3f).Select(s => s.from));
        Assert.All(Gizmos.drawn, s => Assert.Equal(Color.red, s.color));
    }

    [Fact]
    public void CowWalksBetweenItsPointsTurningAtEachAndMoosEvery3Seconds()
    {
        var field = Make("Field", null, typeof(cowController), typeof(AudioSource));
        var ctl = field.GetComponent<cowController>();
        var sound = field.GetComponent<AudioSource>();
        sound.clip = Clip(1f, "moo");
        ctl.cow = Make<Animator>("Cow", field.transform);
        ctl.pointA = Make("A", field.transform).transform;
        ctl.pointB = Make("B", field.transform).transform;
        // A is turned 180 degrees, which is the facing the cow takes on its way back.
        ctl.pointA.localPosition = new Vector3(2, 0, 0); ctl.pointA.localRotation = Quaternion.Euler(0, 180, 0); // faces A
        ctl.pointB.localPosition = new Vector3(2, 0, 10); // faces B
        var cow = ctl.cow.transform;
        cow.localPosition = new Vector3(0, 0, 5);
        // Each of these holds the time of the first frame when an event was seen, with -1 meaning
        // not yet seen.
        float speed = 0, turnAtB = -1, backAtA = -1, moo = -1, facing = -1;
        for (float t = 0; t < 8; t += Host.FrameTime)
        {
            // The walk animation's root motion (the stand-in plays no animation): 4 units/s forward while Speed is 1.
            if (ctl.cow.GetFloat("Speed") == 1) cow.localPosition += cow.localRotation * Vector3.forward * 4 * Host.FrameTime;
            Host.Step();
            speed = ctl.cow.GetFloat("Speed");
            if (t < 0.1f) { Assert.Equal(1f, speed); Assert.Equal(2f, cow.localPosition.x, 3); } // starts at A facing B
            // The first stop is the turn at B; it is checked to happen near z 10.
            if (turnAtB < 0 && speed == 0) { turnAtB = t; Assert.True(cow.localPosition.z > 9.2f); }
            // The second stop, at least half a second later, is the cow back near A at z 0.
            if (turnAtB > 0 && backAtA < 0 && speed == 0 && t > turnAtB + 0.5f) { backAtA = t; Assert.True(cow.localPosition.z < 0.8f); }
            // Half a second after the turn at B, the cow is already walking back; its Y angle is
            // recorded once to check that it faces A's way.
            if (turnAtB > 0 && facing < 0 && t > turnAtB + 0.5f) facing = cow.localEulerAngles.y;
            // The first moo should come close to 3 seconds.
            if (moo < 0 && sound.isPlaying) moo = t;
        }
        Assert.InRange(turnAtB, 2.2f, 2.5f); // 9.25 units at 4/s
        Assert.InRange(backAtA, turnAtB + 2.35f, turnAtB + 2.55f); // 0.3 s turn, then 8.5 units back
        Assert.Equal(180f, facing, 1); // walks back turned to A's rotation
        Assert.InRange(moo, 2.95f, 3.05f);
    }

    [Fact]
    public void MoveCloudSlidesTheCloudAndTextCopies()
    {
        var canvas = Make("Canvas");
        // Builds a RectTransform under the canvas at a local position.
        RectTransform Rt(string name, Vector3 at) { var rt = Make<RectTransform>(name, canvas.transform); rt.localPosition = at; return rt; }
        var mc = canvas.AddComponent<moveCloud>();
        mc.cloud = Rt("Cloud", new Vector3(-500, 200, 0));
        mc.cloudStart = Rt("CloudStart", new Vector3(-500, 200, 0));
        mc.cloudEnd = Rt("CloudEnd", new Vector3(500, 200, 0));
        mc.textStartPos = Rt("TextStart", new Vector3(700, 0, 0));
        mc.textEndPos = Rt("TextEnd", new Vector3(-700, 0, 0));
        mc.textMove = Rt("Text", Vector3.zero).gameObject;
        mc.textMove.SetActive(false);
        // Counts the text copies the script clones under the canvas; the template itself stays
        // hidden and is not counted.
        int Copies() => canvas.transform.Cast<Transform>().Count(t => t.name == "Text(Clone)");
        const float dt = 0.05f;
        // The 0.05-second frames keep the timings checked here within a frame of the marks.
        Host.Run(25f, dt);
        Assert.Equal(2, Copies()); // copies made at 0 and 20 s
        Host.Run(8f, dt); // 33 s: 3 s wait, then half way of 60 s
        // Halfway from -500 to 500 is 0, so the cloud is checked within 20 units of the middle.
        Assert.InRange(mc.cloud.localPosition.x, -20f, 20f);
        Assert.Equal(1, Copies()); // the 0 s copy went at 30 s
        // The 20-second copy is somewhere between the middle and its start at x 700 on its way to
        // -700.
        Assert.InRange(canvas.transform.Cast<Transform>().First(t => t.name == "Text(Clone)").localPosition.x, 0f, 300f);
        Host.Run(31f, dt); // 64 s
        Assert.Equal(500f, mc.cloud.localPosition.x, 1);
        Assert.Equal(2, Copies()); // made at 40 and 60 s
        Host.Run(10f, dt); // 74 s: a new pass from the start
        // At 74 seconds the cloud has restarted and is within 10 units of its start at -500.
        Assert.InRange(mc.cloud.localPosition.x, -500f, -490f);
    }

    [Fact]
    public void PlayIdlesPulsesIdle1ThenIdle2Every10Seconds()
    {
        var anim = Make("Avatar", null, typeof(Animator), typeof(playIdles)).GetComponent<Animator>();
        // idle1 turns on close to 2 seconds: it is off at 1.9 seconds, on by 2.05 and off again by
        // 2.15, so it is only a pulse.
        Host.Run(1.9f);
        Assert.False(anim.GetBool("idle1"));
        Host.Run(0.15f);
        Assert.True(anim.GetBool("idle1"));
        Host.Run(0.1f);
        Assert.False(anim.GetBool("idle1"));
        Host.Run(10f); // 12.15 s
        Assert.True(anim.GetBool("idle2"));
        Host.Run(10.15f); // 22.3 s
        Assert.False(anim.GetBool("idle2"));
        // By 22.3 seconds idle2 has gone off and idle1 is on again, so the two alternate every 10
        // seconds.
        Assert.True(anim.GetBool("idle1"));
    }

    [Fact]
    public void BolitaBCopiesTheFiveBoolsEveryFrame()
    {
        var b = Make<BolitaB>();
        b.anim = Make<Animator>("Ball");
        b.anim2 = Make<Animator>("Shadow");
        // "Other" is set on the source only; its copy staying false shows that only the five named
        // bools are copied.
        b.anim.SetBool("Izq", true); b.anim.SetBool("Win", true); b.anim.SetBool("Other", true);
        Host.Step();
        Assert.Equal(new[] { true, false, false, true, false, false }, new[] { "Izq", "Der", "Jump", "Win", "Lose", "Other" }.Select(b.anim2.GetBool));
        // The next frame copies the new values, so a cleared bool is also cleared on the copy.
        b.anim.SetBool("Izq", false); b.anim.SetBool("Lose", true);
        Host.Step();
        Assert.False(b.anim2.GetBool("Izq"));
        Assert.True(b.anim2.GetBool("Lose"));
    }

    [Fact]
    public void NextLvlLoadsItsLevelOnN()
    {
        Make<nextLvl>().lvl = "CarRaceB";
        Host.Step();
        // Any key other than N leaves the level unloaded; "" is the loaded name before any load.
        Host.PressKey(KeyCode.M);
        Host.Step();
        Assert.Equal("", Application.loadedLevelName);
        Host.PressKey(KeyCode.N);
        Host.Step();
        Assert.Equal("CarRaceB", Application.loadedLevelName);
    }

    // An effect as the demo scene holds it: the controller with its particles under it, hidden until used.
    static particleController Effect(particleController.effectType start, particleController.effectType action, int extras = 0)
    {
        var go = new GameObject("Effect");
        // The object is inactive while the controller's fields are set, so its startup runs only
        // on activation, once they are all in place.
        go.SetActive(false);
        var pc = go.AddComponent<particleController>();
        // Each particle is a hidden kinematic Rigidbody under the effect, which is how the tests
        // can see it being shown, unparented and, for shots, given a velocity.
        GameObject Part(string name) { var p = Make(name, go.transform, typeof(Rigidbody)); p.GetComponent<Rigidbody>().isKinematic = true; p.SetActive(false); return p; }
        pc.Effect1 = start; pc.Effect2 = action;
        pc.Particle1 = Part("P1"); pc.Particle2 = Part("P2");
        pc.ExtraParticles1 = Enumerable.Range(0, extras).Select(i => Part("E1_" + i)).ToArray();
        pc.ExtraParticles2 = Enumerable.Range(0, extras).Select(i => Part("E2_" + i)).ToArray();
        pc.centerRotate = Make("Center", go.transform).transform;
        pc.target = Make("Target").transform;
        go.SetActive(true);
        return pc;
    }

    [Fact]
    public void ParticleControllerOpensCratersShootsAndIsDestroyed()
    {
        var pc = Effect(Craters, Shot, 3);
        // One frame into Craters: the first particle is shown and unparented, and only the first
        // extra is shown.
        Host.Step();
        Assert.True(pc.Particle1.activeSelf);
        Assert.Null(pc.Particle1.transform.parent);
        Assert.Equal(new[] { true, false, false }, pc.ExtraParticles1.Select(e => e.activeSelf));
        // Extras appear at 0.2-second steps, so by 0.45 seconds all three are shown.
        Host.Run(0.45f); // one more every 0.2 s
        Assert.True(pc.ExtraParticles1.All(e => e.activeSelf));
        pc.target.rotation = Quaternion.Euler(0, 90, 0);
        pc.CallAction();
        Assert.True(pc.Particle2.activeSelf);
        Assert.Null(pc.Particle2.transform.parent);
        // The target is turned 90 degrees around Y, so its forward is +X and the shot leaves at 50
        // units/s along it.
        Near(Vector3.right * 50, pc.Particle2.GetComponent<Rigidbody>().velocity); // shot along the target's forward
        pc.CallDestroy();
        Host.Step();
        // A destroyed Unity object converts to false, which shows CallDestroy removed the effect
        // after one frame.
        Assert.False(pc);
    }

    [Fact]
    public void ParticleControllerShowsAndUnparentsByType()
    {
        var only = Effect(OnlyActive, Explosion);
        var free = Effect(ActiveAndUnparent, Craters, 2);
        Host.Step();
        Assert.True(only.Particle1.activeSelf && free.Particle1.activeSelf);
        // OnlyActive shows the first particle but keeps it under the effect, while
        // ActiveAndUnparent detaches it.
        Assert.Equal(only.transform, only.Particle1.transform.parent);
        Assert.Null(free.Particle1.transform.parent);
        only.CallAction(); free.CallAction();
        Assert.True(only.Particle2.activeSelf && free.Particle2.activeSelf && free.ExtraParticles2.All(e => e.activeSelf));
        // The Explosion action shows its particle and detaches it from the effect.
        Assert.Null(only.Particle2.transform.parent);
    }

    [Fact]
    public void ParticleControllerRotatesAroundTheCenterAndMovesAlongZ()
    {
        var around = Effect(RotAround, None);
        var moving = Effect(RotAroundAndMove, None);
        foreach (var pc in new[] { around, moving }) pc.Particle1.transform.localPosition = new Vector3(1, 0, 0);
        Host.Run(0.25f); // 720 deg/s around the effect's forward (Z): half a turn
        // Half a turn around Z takes (1, 0, 0) to (-1, 0, 0).
        Near(new Vector3(-1, 0, 0), around.Particle1.transform.localPosition, 0.01f);
        Host.Run(0.75f); // 1 s: the moving one is out at z 3
        // The moving particle keeps its unit radius in the XY plane while its Z moves out to 3 and
        // back to 0.
        Assert.Equal(1f, new Vector2(moving.Particle1.transform.localPosition.x, moving.Particle1.transform.localPosition.y).magnitude, 2);
        Assert.Equal(3f, moving.Particle1.transform.localPosition.z, 1);
        Host.Run(1f); // and back at z 0
        Assert.Equal(0f, moving.Particle1.transform.localPosition.z, 1);
    }

    [Fact]
    public void ParticleControllerMultipleShotFiresFiveCopiesForward()
    {
        var pc = Effect(MultipleShot, None);
        // Turning -90 degrees around Y points the effect's forward along -X, so each shot should
        // move at 50 units/s along Vector3.left.
        pc.transform.rotation = Quaternion.Euler(0, -90, 0);
        Host.Run(0.5f);
        // Three copies by 0.5 seconds and five by 1 second.
        Assert.Equal(3, Object.FindObjectsOfType<Rigidbody>().Count(r => r.name == "P1(Clone)"));
        Host.Run(0.5f);
        var shots = Object.FindObjectsOfType<Rigidbody>().Where(r => r.name == "P1(Clone)").ToList();
        Assert.Equal(5, shots.Count);
        Assert.All(shots, s => { Assert.Null(s.transform.parent); Assert.False(s.isKinematic); Near(Vector3.left * 50, s.velocity); });
        Assert.False(pc.Particle1.activeSelf); // the template stays hidden
    }
}
