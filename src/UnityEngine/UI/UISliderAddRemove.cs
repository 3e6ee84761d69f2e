/*
 * Steps an assigned Slider's value up or down by m_Amount, and the Slider clamps the result to its
 * own range.
 */
namespace UnityEngine.UI
{
	public class UISliderAddRemove : MonoBehaviour
	{
		public Slider m_Slider;

		public float m_Amount = 0.1f;

		public void Add()
		{
			if (m_Slider != null)
			{
				m_Slider.value = m_Slider.value + m_Amount;
			}
		}

		public void Remove()
		{
			if (m_Slider != null)
			{
				m_Slider.value = m_Slider.value - m_Amount;
			}
		}
	}
}
