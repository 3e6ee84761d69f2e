// Small working replacement of the third-party UI kit's spell data (the kit is not available here).
namespace UnityEngine.UI
{
	[System.Serializable]
	public class UISpellInfo
	{
		public int ID;
		public float Cooldown;
		public float CastTime;
		public UISpellInfo_Flags Flags;
	}
}
