/*
 * Shared vocabulary for cars and walking people: integer banner-kind constants, serializable enums
 * for tank, direction, pointer, engine, movement, bus-trip phase and story states, and small
 * structs bundling input flags with a position, three text rows, and a scene object paired with a
 * float.
 */
using UnityEngine;
using System;

/// <summary>
/// Plain int constants rather than an enum, so callers store and compare them as ints.
/// </summary>
public static class AutoBannerType
{
  public const int Nothing = 0;
  public const int ThreeLiner = 1;
}

[Serializable]
public enum AutoTankState
{
  None,
  Consuming,
  Filling
};

[Serializable]
public enum AutoDirections
{
  Left,
  Straight,
  Right
};

[Serializable]
public enum AutoPointerState
{
  Off,
  Start,
  Stay,
  End
};

[Serializable]
public enum AutoEngineState
{
  Off,
  Starting,
  Running,
  Stopping
}

[Serializable]
public enum GuyMoveState
{
  Nothing,
  Resting,
  Starting,
  Walking,
  Stopping
};

/// <summary>
/// The members from StartBusTrip to LeaveBus name the bus trip steps in the order they are listed.
/// </summary>
[Serializable]
public enum GuyPhase
{
  Nothing,
  Stalk,
  StartBusTrip,
  FindBusStop,
  WalkToBusStop,
  WaitForBus,
  WalkToBus,
  EnterBus,
  RidingBus,
  LeaveBus,
}

[Serializable]
public enum GuyStory
{
  Nothing,
  BusTrip
}

public struct AutoActionItem
{
  public bool down;
  public bool hold;
  public Vector3 spos;
}

public struct ThreeLiner
{
  public string row1;
  public string row2;
  public string row3;
}

[Serializable]
public struct GuyNode
{
  public GameObject gob;
  public float ax;
}
