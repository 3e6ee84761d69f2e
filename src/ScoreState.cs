/// <summary>
/// Serializable score display state: Normal, or Inflating or Deflating.
/// </summary>
[System.Serializable]
public enum ScoreState
{
  Normal,
  Inflating,
  Deflating,
};
