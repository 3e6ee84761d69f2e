using UnityEngine;
using System.Collections;

/// <summary>
/// The keys a vehicle acts on in one frame.
/// </summary>
[System.Serializable]
public class AutoActions
{
	public AutoActionItem keyE;

	public void clear()
	{
		keyE = new AutoActionItem();
	}
}
