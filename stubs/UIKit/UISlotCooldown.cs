// Small working replacement of the third-party UI kit's slot cooldown component (the kit is not available here).
namespace UnityEngine.UI
{
	public class UISlotCooldown : MonoBehaviour
	{
		private int m_SpellId;
		private float m_EndTime = float.NegativeInfinity;

		/// <summary>True until the seconds given to StartCooldown have passed on the Time.time clock.</summary>
		public bool IsOnCooldown { get { return Time.time < m_EndTime; } }

		public void StartCooldown(int spellId, float duration)
		{
			m_SpellId = spellId;
			m_EndTime = Time.time + duration;
		}
	}
}
