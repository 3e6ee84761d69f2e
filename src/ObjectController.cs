using UnityEngine;
using System.Collections;

/// <summary>
/// The base of HomeController; src uses no member of its own.
/// </summary>
public class ObjectController : MonoBehaviour
{
}
