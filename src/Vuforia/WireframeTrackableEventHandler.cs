/*
 * Shows or hides tracked content as its tracking state changes. Start looks up the
 * TrackableBehaviour on the same object and registers this handler with it. After that, each state
 * change calls OnTrackingFound for DETECTED or TRACKED and OnTrackingLost for every other status.
 * Those two methods set the enabled flag of all renderers, colliders and WireframeBehaviour
 * components in the children, including inactive ones, and log the trackable's name.
 */
using UnityEngine;


namespace Vuforia
{
	/// <summary>
	/// A custom handler that implements the ITrackableEventHandler interface.
	/// </summary>
	public class WireframeTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		#region PRIVATE_MEMBER_VARIABLES
		
		private TrackableBehaviour mTrackableBehaviour;
		
		#endregion // PRIVATE_MEMBER_VARIABLES

		
		
		#region UNTIY_MONOBEHAVIOUR_METHODS
		
		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
			// Unity's bool conversion of the component: with no TrackableBehaviour attached,
			// registration is skipped and no state changes arrive.
			if (mTrackableBehaviour)
			{
				mTrackableBehaviour.RegisterTrackableEventHandler(this);
			}
		}


		#endregion // UNTIY_MONOBEHAVIOUR_METHODS
		

		
		#region PUBLIC_METHODS

		/// <summary>
		/// Implementation of the ITrackableEventHandler function called when the
		/// tracking state changes.
		/// </summary>
		public void OnTrackableStateChanged(
			TrackableBehaviour.Status previousStatus,
			TrackableBehaviour.Status newStatus)
		{
			// Only these two statuses count as found; any other new status hides the content,
			// whatever the previous status was.
			if (newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED)
			{
				OnTrackingFound();
			}
			else
			{
				OnTrackingLost();
			}
		}

		#endregion // PUBLIC_METHODS
		


		#region PRIVATE_METHODS

		private void OnTrackingFound()
		{
			// The true argument includes inactive children, so components under disabled objects
			// are switched too.
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

			// Enable rendering:
			foreach (Renderer component in rendererComponents)
			{
				component.enabled = true;
			}

			// Enable colliders:
			foreach (Collider component in colliderComponents)
			{
				component.enabled = true;
			}

			// Enable wireframe:
			foreach (WireframeBehaviour component in wireframeComponents)
			{
				component.enabled = true;
			}

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}


		private void OnTrackingLost()
		{
			// Same child search as OnTrackingFound, here turning each component off.
			Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] wireframeComponents = GetComponentsInChildren<WireframeBehaviour>(true);

			// Disable rendering:
			foreach (Renderer component in rendererComponents)
			{
				component.enabled = false;
			}

			// Disable colliders:
			foreach (Collider component in colliderComponents)
			{
				component.enabled = false;
			}

			// Disable wireframe:
			foreach (WireframeBehaviour component in wireframeComponents)
			{
				component.enabled = false;
			}

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}

		#endregion // PRIVATE_METHODS
	}
}
