using UnityEngine;

/// <summary>
/// These are static fields shared by the whole process. Until something assigns them they hold
/// false, 0 or Platform.iUNKNOWN.
/// </summary>
public static class Game
{
  public static class Audio
  {
    public static bool disabled;
  }

  public static class Basics
  {
    public static Platform platform;
  }

  public static class Controls
  {
    public static bool touchSupport;
    public static int fingersUsed;
  }

  public static class Grafix
  {
    public static bool useShadowSprites;       // false == shadow projectors
    public static bool useGroundDecoration;    // true == seperate meshes for road marks
    /// <summary>
    /// An unset value reads as 0, which is below the 1 to 4 range noted here.
    /// </summary>
    public static int fillRate;         // 1 == Lowest .. 4 == Highest
    public static int shaderLevel;      // 0 == vertex .. 3 == materials
  }
}
