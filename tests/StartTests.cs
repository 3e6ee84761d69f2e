/*
 * Drives the splash component through simulated time and checks its timeline. At 1.5 s the tosty
 * logo is up and the fade overlay is clear. At 3.7 s canu is fading in. At 6.7 s no level has
 * loaded yet, and by 7.2 s "epica_menu_UI" is loaded and the splash object has been destroyed with
 * the old scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void SplashShowsTostyThenCanuFadingAndLoadsTheMenu()
    {
        var splash = new GameObject("Splash");
        var script = splash.AddComponent<inicio>();
        // The logos start inactive, so the asserts show the script switching them on itself.
        Image Logo(string name) { var img = Make<Image>(name, splash.transform); img.gameObject.SetActive(false); return img; }
        script.tosty = Logo("tosty"); script.canu = Logo("canu"); script.fade = Logo("fade");

        Host.Run(1.5f);
        Assert.True(script.tosty.gameObject.activeSelf);
        Assert.False(script.canu.gameObject.activeSelf);
        Assert.Equal(0f, script.fade.color.a, 2);           // faded in
        Host.Run(2.2f);                                       // 3.7 s: tosty gone, canu fading in
        Assert.False(script.tosty.gameObject.activeSelf);
        Assert.True(script.canu.gameObject.activeSelf);
        Assert.InRange(script.fade.color.a, 0.05f, 0.95f);
        Host.Run(3f);
        Assert.Equal("", Application.loadedLevelName);
        Host.Run(0.5f);
        Assert.Equal("epica_menu_UI", Application.loadedLevelName);
        Assert.False(splash);                                 // the splash scene went with the load
    }
}
