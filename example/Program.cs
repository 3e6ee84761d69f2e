// The start: does the host's part (what the editor's scene would hold) and runs the first scene frame by frame.
using System;
using UnityEngine;
using UnityEngine.UI;

static partial class Program
{
    static void Main(string[] args)
    {
        Application.logMessageReceived += (message, trace, type) => Console.WriteLine($"  [{type}] {message}");
        if (args.Length > 0 && args[0] == "city") RunCity();
        else RunSplash();
    }

    // The splash scene: one object with `inicio` and its three logo Images; it ends in the menu scene.
    static void RunSplash()
    {
        var splash = new GameObject("Splash");
        Image Logo(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(splash.transform, false);
            go.SetActive(false);
            return go.AddComponent<Image>();
        }
        var script = splash.AddComponent<inicio>();
        script.tosty = Logo("tosty");
        script.canu = Logo("canu");
        script.fade = Logo("fade");
        Console.WriteLine("Splash scene: inicio with the logos tosty, canu and the fade image");

        string shown = null;
        float lastAlpha = -1;
        while (Application.loadedLevelName != "epica_menu_UI" && Time.time < 20)
        {
            Host.Step();
            if (Application.loadedLevelName == "epica_menu_UI") break;
            var now = script.tosty.gameObject.activeSelf ? "tosty" : script.canu.gameObject.activeSelf ? "canu" : "none";
            float alpha = (float)Math.Round(script.fade.color.a, 1);
            if (now != shown || alpha != lastAlpha && (alpha == 0 || alpha == 1 || alpha == 0.5f))
                Console.WriteLine($"t={Time.time,5:F2}s  logo: {now,-5}  fade alpha: {alpha:F1}");
            shown = now; lastAlpha = alpha;
        }
        Console.WriteLine($"t={Time.time,5:F2}s  loaded scene: {Application.loadedLevelName}");
    }
}
