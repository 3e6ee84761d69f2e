using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The city part's vehicles: start numbers the vans and starts each with its AutoController and
/// selects the first; every frame key E goes to the vans, which act on it only when selected.
/// </summary>
public class CarsController : MonoBehaviour
{
	public VanController[] vans = new VanController[0];
	public AutoSelector selected = new AutoSelector();
	public AutoActions actions = new AutoActions();
	public Text fpsText;

	public void start()
	{
		for (int vi = 0; vi < vans.Length; vi++) {
			AutoController ac = vans[vi].GetComponent<AutoController>();
			ac.id = vi;
			vans[vi].start(ac);
		}
		selected.id = 0;
		selected.auto = vans[0];
		CarsMaster.init();
	}

	public void updateFrame()
	{
		actions.clear();
		actions.keyE.down = Input.GetKeyDown(KeyCode.E);
		foreach (VanController van in vans) {
			van.update(selected, actions);
		}
	}

	public void updateFpsText()
	{
		if (fpsText != null && Time.unscaledDeltaTime > 0.0f) {
			fpsText.text = Mathf.RoundToInt(1.0f / Time.unscaledDeltaTime) + " FPS";
		}
	}
}
