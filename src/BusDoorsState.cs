/// <summary>
/// Serializable four-step cycle of bus doors: closed, opening, open, closing.
/// </summary>
[System.Serializable]
public enum BusDoorsState
{
  Closed,
  Opening,
  Open,
  Closing,
};
