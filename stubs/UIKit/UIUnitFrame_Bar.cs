// Small working replacement of the third-party UI kit's unit frame bar (the kit is not available here; callers only name the type).
namespace UnityEngine.UI
{
	public class UIUnitFrame_Bar : MonoBehaviour
	{
	}
}
