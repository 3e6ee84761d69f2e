/*
 * Identifiers for UI windows, with None as the default value.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public enum UIWindowID
	{
		None,

		Custom,
		Character,
		Spellbook,
		Settings,
		GameMenu,
		RealmSelect,
	}
}
