// Small working replacement of the third-party UI kit's spell slot (the kit is not available here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class UISpellSlot : MonoBehaviour
	{
		private static readonly List<UISpellSlot> s_Slots = new List<UISpellSlot>();

		[SerializeField]
		private UISpellInfo m_SpellInfo;

		public UISlotCooldown cooldownComponent;

		/// <summary>The slots of the scene (destroyed ones dropped).</summary>
		public static List<UISpellSlot> GetSlots()
		{
			s_Slots.RemoveAll(s => s == null);
			return new List<UISpellSlot>(s_Slots);
		}

		protected virtual void Awake()
		{
			if (!s_Slots.Contains(this)) s_Slots.Add(this);
		}

		protected virtual void OnDestroy()
		{
			s_Slots.Remove(this);
		}

		public bool IsAssigned()
		{
			return m_SpellInfo != null;
		}

		public UISpellInfo GetSpellInfo()
		{
			return m_SpellInfo;
		}
	}
}
