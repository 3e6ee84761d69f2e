/// <summary>
/// Serializable motion state of a prize: it is either Sleeping or Moving.
/// </summary>
[System.Serializable]
public enum PrizeState
{
  Sleeping,
  Moving,
};
