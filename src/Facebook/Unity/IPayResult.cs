namespace Facebook.Unity
{
  /// <summary>
  /// Result of a payment.
  /// </summary>
  public interface IPayResult : IResult
  {
    /// <summary>
    /// ErrorCode is a long, so the range is wider than int.
    /// </summary>
    long ErrorCode { get; }
  }
}
