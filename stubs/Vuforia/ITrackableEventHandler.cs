// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
namespace Vuforia
{
	public interface ITrackableEventHandler
	{
		void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
	}
}
