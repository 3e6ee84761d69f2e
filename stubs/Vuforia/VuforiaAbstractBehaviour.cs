// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
using UnityEngine;

namespace Vuforia
{
	/// <summary>No camera, no device: Awake only starts with the player implementation set before it (UnityPlayer).</summary>
	public class VuforiaAbstractBehaviour : MonoBehaviour
	{
		private IUnityPlayer mUnityPlayer;

		/// <summary>The player the SDK was started with in Awake (null before Awake).</summary>
		public IUnityPlayer UnityPlayer { get; private set; }

		protected virtual void Awake()
		{
			UnityPlayer = mUnityPlayer;
		}

		public void SetUnityPlayerImplementation(IUnityPlayer implementation)
		{
			mUnityPlayer = implementation;
		}
	}
}
