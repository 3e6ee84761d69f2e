/// <summary>
/// Serializable smoke kinds and the lifecycle stages of a smoke effect.
/// </summary>
[System.Serializable]
public enum SmokeType
{
  None,
  Ball,
  Cloud
}
[System.Serializable]
public enum SmokeState
{
  Asleep,
  Wakeup,
  Active,
  Fading
};
