/*
 * Drives one party member's frame: SetState records a new state and shows at most one overlay
 * object, while the name, level and avatar setters push values into optional UI references. Every
 * reference is checked for null, so a frame that lacks any of these children still works and
 * simply skips that part.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class UIPartyUnitFrame : MonoBehaviour
    {
	    public enum State
	    {
		    Normal,
		    Resting,
		    Combat,
		    Offline
	    }

	    [SerializeField] private State m_State;

	    [SerializeField] private GameObject m_RestingOverlay;
	    [SerializeField] private GameObject m_CombatOverlay;
	    [SerializeField] private GameObject m_OfflineOverlay;

		[SerializeField] private Text m_NameText;
	    [SerializeField] private Text m_LevelText;
	    [SerializeField] private Image m_AvatarImage;

	    [SerializeField] private UIUnitFrame_Bar m_HeathBar;
	    [SerializeField] private UIUnitFrame_Bar m_PowerBar;

		public UIUnitFrame_Bar healthBar { get { return m_HeathBar; } }
		public UIUnitFrame_Bar powerBar { get { return m_PowerBar; } }

		/// <summary>
		/// ApplyState runs only when the state changes, so passing the serialized starting state
		/// does nothing and the overlays keep their scene-set active flags until a different state
		/// arrives.
		/// </summary>
		public void SetState(State state)
		{
			if (m_State != state)
			{
				m_State = state;
				ApplyState(state);				
			}
		}

	    private void ApplyState(State state)
	    {
		    if (m_RestingOverlay != null)
		    {
				m_RestingOverlay.SetActive(false);
		    }

		    if (m_CombatOverlay != null)
		    {
				m_CombatOverlay.SetActive(false);
		    }

		    if (m_OfflineOverlay != null)
		    {
				m_OfflineOverlay.SetActive(false);
		    }

			// All three overlays were just switched off, and Normal has no case here, so Normal
			// leaves every overlay hidden.
			switch (state)
			{
				case State.Resting:
					if (m_RestingOverlay != null)
					{
						m_RestingOverlay.SetActive(true);
					}
					break;
				case State.Combat:
					if (m_CombatOverlay != null)
					{
						m_CombatOverlay.SetActive(true);
					}
					break;
				case State.Offline:
					if (m_OfflineOverlay != null)
					{
						m_OfflineOverlay.SetActive(true);
					}
					break;
			}
	    }

		public void SetUnitName(string name)
		{
			if (m_NameText != null)
			{
				m_NameText.text = name;
			}
		}

		public void SetUnitLevel(int level)
		{
			if (m_LevelText != null)
			{
				m_LevelText.text = level.ToString();
			}
		}

		public void SetAvatar(Sprite avatar)
		{
			if (m_AvatarImage != null)
			{
				m_AvatarImage.sprite = avatar;
			}
		}
    }
}
