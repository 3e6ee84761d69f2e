// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
using UnityEngine;

namespace Vuforia
{
	public static class VuforiaRuntimeUtilities
	{
		/// <summary>True when running in the editor's play mode.</summary>
		public static bool IsPlayMode()
		{
			return Application.isEditor;
		}
	}
}
