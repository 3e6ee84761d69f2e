/*
 * Serializable groups an item slot can belong to; None is the default.
 */
using UnityEngine;

namespace UnityEngine.UI
{
  [System.Serializable]
  public enum UIItemSlot_Group
  {
    None,
    Inventory,
  }
}
