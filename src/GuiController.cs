using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The city part's GUI: start hands its message text to GuiMessager.
/// </summary>
public class GuiController : MonoBehaviour
{
	public Text messageText;

	public void start()
	{
		GuiMessager.output = messageText;
	}
}
