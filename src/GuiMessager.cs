using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// The message line of the city part: message is shown in output (set by GuiController.start)
/// once a frame.
/// </summary>
public class GuiMessager
{
	public static Text output;
	public static string message = "";

	public static void reset()
	{
		message = "";
	}

	public static void updateText()
	{
		if (output != null) {
			output.text = message;
		}
	}
}
