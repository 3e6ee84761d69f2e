// Small working replacement of the third-party UI kit's flag helper (the kit is not available here).
namespace UnityEngine.UI
{
	public static class UISpellInfo_FlagsExtensions
	{
		/// <summary>True when every bit of flag is set.</summary>
		public static bool Has(this UISpellInfo_Flags flags, UISpellInfo_Flags flag)
		{
			return (flags & flag) == flag;
		}
	}
}
