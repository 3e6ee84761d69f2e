/// <summary>
/// Fade directions, several of them tied to happening after a collision.
/// </summary>
public enum FadeInOutStatus
{
  In,
  Out,
  InOut,
  In_OutAfterCollision,
  InAfterCollision,
  OutAfterCollision,
  InOutAfterCollision,
};
