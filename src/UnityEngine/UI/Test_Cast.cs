/*
 * Handles a spell slot click. After guard checks, a non-instant spell starts the cast bar, and a
 * spell with a cooldown puts every slot holding it on cooldown.
 */
namespace UnityEngine.UI
{
	public class Test_Cast : MonoBehaviour
	{
		[SerializeField]
		private UICastBar m_CastBar;

		public void OnSpellClick(UISpellSlot slot)
		{
			if (!slot.IsAssigned())
			{
				return;
			}
			// A cast in progress blocks new clicks. If no cast bar is assigned, this check is
			// skipped.
			if (m_CastBar != null && m_CastBar.IsCasting)
			{
				return;
			}
			UISpellInfo spellInfo = slot.GetSpellInfo();
			if (spellInfo == null)
			{
				return;
			}
			if (spellInfo.Cooldown > 0f && slot.cooldownComponent != null && slot.cooldownComponent.IsOnCooldown)
			{
				return;
			}
			if (!spellInfo.Flags.Has(UISpellInfo_Flags.InstantCast) && m_CastBar != null)
			{
				m_CastBar.StartCasting(spellInfo, spellInfo.CastTime, Time.time + spellInfo.CastTime);
			}
			if (slot.cooldownComponent != null && spellInfo.Cooldown > 0f)
			{
				// The cooldown is shared by spell ID, so other slots holding the same spell also
				// start it.
				foreach (UISpellSlot otherSlot in UISpellSlot.GetSlots())
				{
					if (otherSlot.IsAssigned() && otherSlot.GetSpellInfo() != null && otherSlot.cooldownComponent != null && otherSlot.GetSpellInfo().ID == spellInfo.ID)
					{
						otherSlot.cooldownComponent.StartCooldown(spellInfo.ID, spellInfo.Cooldown);
					}
				}
			}
		}
	}
}
