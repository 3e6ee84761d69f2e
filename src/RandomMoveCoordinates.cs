/// <summary>
/// Which axes a random movement uses, from none to all three.
/// </summary>
public enum RandomMoveCoordinates
{
  None,
  XY,
  XZ,
  YZ,
  XYZ
};
