// Small working replacement of the third-party UI kit's cast bar (the kit is not available here).
namespace UnityEngine.UI
{
	public class UICastBar : MonoBehaviour
	{
		private UISpellInfo m_Spell;
		private float m_Duration;
		private float m_EndTime = float.NegativeInfinity;

		/// <summary>True until the end time (on the Time.time clock) given to StartCasting.</summary>
		public bool IsCasting { get { return Time.time < m_EndTime; } }

		public void StartCasting(UISpellInfo spellInfo, float duration, float endTime)
		{
			m_Spell = spellInfo;
			m_Duration = duration;
			m_EndTime = endTime;
		}
	}
}
