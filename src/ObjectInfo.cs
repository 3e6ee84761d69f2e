using UnityEngine;
using System.Collections;

/// <summary>
/// Only named as HomeController's field type in src; it has no members.
/// </summary>
[System.Serializable]
public class ObjectInfo
{
}
