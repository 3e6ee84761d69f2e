/*
 * Serializable vehicle kinds, with Nothing as the zero default value.
 */
using UnityEngine;
using System;

[Serializable]
public enum AutoType
{
  Nothing,
  Mini,
  Van,
  Bus,
};
