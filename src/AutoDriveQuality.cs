/*
 * Serializable styles of automatic driving, from calm to wild and turning.
 */
using UnityEngine;
using System;

[Serializable]
public enum AutoDriveQuality
{
  Calm,
  Curving,
  Wild,
  Turning
};
