// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
	/// <summary>A tracked target (a card). The host plays the device: SetStatus changes the status and tells the
	/// handlers registered so far; registering calls nothing.</summary>
	public class TrackableBehaviour : MonoBehaviour
	{
		public enum Status
		{
			NOT_FOUND = -1,
			UNKNOWN = 0,
			UNDEFINED = 1,
			DETECTED = 2,
			TRACKED = 3,
			EXTENDED_TRACKED = 4
		}

		public string mTrackableName = "";
		private Status mStatus = Status.UNKNOWN;
		private readonly List<ITrackableEventHandler> mHandlers = new List<ITrackableEventHandler>();

		public string TrackableName { get { return mTrackableName; } }

		public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
		{
			mHandlers.Add(handler);
		}

		/// <summary>Host side: the device sees (or loses) the target.</summary>
		public void SetStatus(Status newStatus)
		{
			Status previous = mStatus;
			mStatus = newStatus;
			foreach (ITrackableEventHandler handler in mHandlers.ToArray())
			{
				handler.OnTrackableStateChanged(previous, newStatus);
			}
		}
	}
}
