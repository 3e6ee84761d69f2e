/// <summary>
/// Serializable float pairs for a mission's start and span, and for its credits and scaler.
/// </summary>
[System.Serializable]
public struct MissionTimes
{
  public float start;
  public float span;
}

[System.Serializable]
public struct MissionValues
{
  public float credits;
  public float scaler;
}
