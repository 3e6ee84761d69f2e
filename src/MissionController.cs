using UnityEngine;
using System.Collections;

/// <summary>
/// Only named as a field's type in src; it has no members.
/// </summary>
public class MissionController : MonoBehaviour
{
}
