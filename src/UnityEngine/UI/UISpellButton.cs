/*
 * Bit flags describing a spell, which combine with |, and the serializable action bar groups a
 * spell slot belongs to.
 */
using UnityEngine;

namespace UnityEngine.UI
{
  [System.FlagsAttribute]
  public enum UISpellInfo_Flags
  {
    Passive         = 1 << 0,
    InstantCast     = 1 << 1,
    PowerCostInPct  = 1 << 2,
  }

  [System.Serializable]
  public enum UISpellSlot_Group
  {
    None,
    ActionBar_Main,
    ActionBar_Extra,
    ActionBar_MOBA,
  }
}
