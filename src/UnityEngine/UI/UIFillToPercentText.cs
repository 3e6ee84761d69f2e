/*
 * Shows a fill fraction as a rounded percent in a Text, e.g. 0.456 becomes 46%, or 46 without the
 * symbol.
 */
namespace UnityEngine.UI
{
	public class UIFillToPercentText : MonoBehaviour
	{
		[SerializeField]
		private Text m_TargetText;

		[SerializeField]
		private bool m_AppendSymbol = true;

		public void SetText(float amount)
		{
			if (m_TargetText != null)
			{
				m_TargetText.text = Mathf.RoundToInt(amount * 100f) + ((!m_AppendSymbol) ? string.Empty : "%");
			}
		}
	}
}
