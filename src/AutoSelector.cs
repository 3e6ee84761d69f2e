using UnityEngine;
using System.Collections;

/// <summary>
/// The selected vehicle: its id and its VanController.
/// </summary>
[System.Serializable]
public class AutoSelector
{
	public int id;
	public VanController auto;
}
