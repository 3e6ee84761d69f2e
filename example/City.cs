// The city part: the host builds what the GameController scene would hold ("Game" with the controller and its
// subsystems, a camera, a van with its sounds and exhaust), presses E twice and prints the engine's states.
using System;
using UnityEngine;
using UnityEngine.UI;

static partial class Program
{
    public static void RunCity()
    {
        // Every subsystem is a component on this one object, and each GameController field is
        // filled in by hand before any frame runs.
        var game = new GameObject("Game");
        var gc = game.AddComponent<GameController>();
        gc.carsCon = game.AddComponent<CarsController>();
        gc.audioCon = game.AddComponent<AudioController>();
        gc.guiCon = game.AddComponent<GuiController>();
        gc.guiDial = game.AddComponent<GuiDialogs>();
        gc.crowdCon = game.AddComponent<CrowdController>();
        gc.decoCon = game.AddComponent<DecoController>();
        gc.sceneCon = game.AddComponent<SceneController>();
        gc.scoreCon = game.AddComponent<ScoringController>();
        gc.smokeCon = game.AddComponent<SmokingController>();
        gc.camCon = new GameObject("Main Camera").AddComponent<CameraController>();
        gc.guiCon.messageText = new GameObject("Message").AddComponent<Text>();
        gc.carsCon.fpsText = new GameObject("Fps").AddComponent<Text>();
        // Each clip is named by Sounds.ToString() because AudioController.getClip finds clips by
        // name; 0.6 s gives 26460 mono samples at 44100 Hz.
        AudioClip Clip(Sounds s, float seconds) => AudioClip.Create(s.ToString(), (int)(seconds * 44100), 1, 44100, false);
        gc.audioCon.clips = new[] { Clip(Sounds.BusMotorStart11, 0.6f), Clip(Sounds.BusMotorStart12, 1.4f), Clip(Sounds.BusMotorIdling10, 1f),
            Clip(Sounds.BusMotorRunning10, 1f), Clip(Sounds.BusMotorStop10, 0.8f), Clip(Sounds.BusMotorBraking10, 0.7f) };

        var vanObject = new GameObject("Van");
        vanObject.AddComponent<AutoController>();
        vanObject.AddComponent<AudioSource>();
        // AutoExhaust.init takes the first ParticleSystem under the vehicle, so this child becomes
        // the van's smoke.
        new GameObject("Exhaust").AddComponent<ParticleSystem>().transform.SetParent(vanObject.transform, false);
        var van = vanObject.AddComponent<VanController>();
        vanObject.transform.position = new Vector3(10, 0, 5);
        // CarsController.start numbers and starts each van and selects vans[0], so this array must
        // not be empty.
        gc.carsCon.vans = new[] { van };
        Console.WriteLine("City scene: Game (GameController and its subsystems), Main Camera, one van; E at 0.5 s and at 4 s");

        string last = null;
        // AutoEngine.initialize keeps an AudioSource that is already on the vehicle, so the
        // engine's clips play on this one.
        var sound = vanObject.GetComponent<AudioSource>();
        while (Time.time < 6.5f)
        {
            // With the bus timings (2 s start, 1 s stop), the press at 0.5 s turns Off into
            // Starting, which becomes Running 2 s later. The press at 4 s turns Running into
            // Stopping, which becomes Off 1 s later.
            if (Math.Abs(Time.time - 0.5f) < 0.008f || Math.Abs(Time.time - 4f) < 0.008f)
            {
                Console.WriteLine($"t={Time.time,5:F2}s  E pressed");
                Host.PressKey(KeyCode.E);
            }
            Host.Step();
            string now = $"engine: {van.engine.state,-8}  sound: {(sound.isPlaying ? sound.clip.name : "-"),-17}  exhaust: {van.exhaust.state}";
            // Printing only when the line changes lists the transitions instead of every frame.
            if (now != last) Console.WriteLine($"t={Time.time,5:F2}s  {now}");
            last = now;
        }
        // CameraController sits at the van plus the offset (0,4,-8), turned by the van's rotation,
        // so an unturned van at (10,0,5) gives (10,4,-3).
        Console.WriteLine($"t={Time.time,5:F2}s  camera at {gc.camCon.transform.position} looking at the van; {gc.carsCon.fpsText.text}");
        Console.WriteLine($"layers: Ground = {LayerMask.NameToLayer("Ground")}, masks: ground {LayerMasks.iGroundOnly}, structure {LayerMasks.iStructureAny}");
    }
}
