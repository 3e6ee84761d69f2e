namespace Facebook.Unity
{
  using System.Collections.Generic;

  /// <summary>
  /// Result of an app request.
  /// </summary>
  public interface IAppRequestResult : IResult
  {
    /// <summary>
    /// To lists the recipients as strings.
    /// </summary>
    string RequestID { get; }

    IEnumerable<string> To { get; }
  }
}
