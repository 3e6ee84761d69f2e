// Small working replacement of the third-party UI kit's window (the kit is not available here).
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class UIWindow : MonoBehaviour
	{
		public enum EscapeKeyAction { None, Hide, HideIfFocused, Toggle }

		private static readonly List<UIWindow> s_Windows = new List<UIWindow>();

		public EscapeKeyAction escapeKeyAction = EscapeKeyAction.Hide;

		private bool m_IsOpen;
		private bool m_IsFocused;

		public bool IsOpen { get { return m_IsOpen; } }
		public bool IsFocused { get { return m_IsFocused; } }

		/// <summary>The windows of the scene (destroyed ones dropped).</summary>
		public static List<UIWindow> GetWindows()
		{
			s_Windows.RemoveAll(w => w == null);
			return new List<UIWindow>(s_Windows);
		}

		protected virtual void Awake()
		{
			if (!s_Windows.Contains(this)) s_Windows.Add(this);
		}

		protected virtual void OnDestroy()
		{
			s_Windows.Remove(this);
		}

		/// <summary>Opens the window and gives it the focus (taken from the others).</summary>
		public void Show()
		{
			foreach (UIWindow w in GetWindows()) w.m_IsFocused = false;
			m_IsOpen = true;
			m_IsFocused = true;
			Apply();
		}

		public void Hide()
		{
			m_IsOpen = false;
			m_IsFocused = false;
			Apply();
		}

		// A CanvasGroup on the window shows or hides it.
		private void Apply()
		{
			CanvasGroup group = GetComponent<CanvasGroup>();
			if (group == null) return;
			group.alpha = m_IsOpen ? 1f : 0f;
			group.interactable = group.blocksRaycasts = m_IsOpen;
		}
	}
}
