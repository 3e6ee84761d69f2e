using UnityEngine;


namespace Vuforia
{
	/// <summary>
	/// The handler on a printed card's trackable: hands found and lost on to the scanner scripts.
	/// type is "Car", "Upgrade" or "Weapon" for a card, "Logo" for a logo (logo numbers start at 1).
	/// </summary>
	public class CardTrackableEventHandler : MonoBehaviour, ITrackableEventHandler
	{
		#region PUBLIC_MEMBER_VARIABLES

		public Transform pos;
		public int ind;
		public string type = "Car";

		#endregion // PUBLIC_MEMBER_VARIABLES



		#region PRIVATE_MEMBER_VARIABLES
		
		private TrackableBehaviour mTrackableBehaviour;
		
		#endregion // PRIVATE_MEMBER_VARIABLES

		
		
		#region UNTIY_MONOBEHAVIOUR_METHODS
		
		void Start()
		{
			mTrackableBehaviour = GetComponent<TrackableBehaviour>();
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
			bool found = newStatus == TrackableBehaviour.Status.DETECTED ||
				newStatus == TrackableBehaviour.Status.TRACKED;

			if (type == "Logo")
			{
				if (found)
				{
					ARSet.ARS.WrapperSetLogos(ind);
				}
				return;
			}

			// The message goes first: it tells ARSet whether the card is blocked before ARSet's Set reads it.
			showBlock.SB.WrapperSetMsg(transform, pos, found, ind, type);
			if (type == "Car")
			{
				ajustCarPos.ACP.SetCar(transform, pos, found, ind);
			}
			if (found)
			{
				ARSet.ARS.WrapperSet(ind, type);
			}
		}

		#endregion // PUBLIC_METHODS
	}
}
