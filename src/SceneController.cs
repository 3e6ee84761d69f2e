using UnityEngine;
using System.Collections;

/// <summary>
/// The city scene: its stop lights (stopLights[i] on stopLightObjects[i]) start at red and go to
/// their next phase when a phase's duration has run out; its homes are started with it.
/// </summary>
public class SceneController : MonoBehaviour
{
	public Transform[] stopLightObjects = new Transform[0];
	public StopLights[] stopLights = new StopLights[0];
	public HomeController[] homes = new HomeController[0];

	public void start()
	{
		for (int vi = 0; vi < stopLights.Length; vi++) {
			stopLights[vi].init(stopLightObjects[vi]);
			stopLights[vi].setPhaseNext();
		}
		foreach (HomeController home in homes) {
			home.init();
			home.startup();
		}
	}

	public void updateFrame()
	{
		foreach (StopLights sl in stopLights) {
			sl.duration -= Time.deltaTime;
			if (sl.duration <= 0.0f) {
				sl.setPhaseNext();
			}
		}
	}
}
