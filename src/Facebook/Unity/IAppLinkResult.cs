namespace Facebook.Unity
{
  using System.Collections.Generic;

  /// <summary>
  /// Result of fetching an app link.
  /// </summary>
  public interface IAppLinkResult : IResult
  {
    /// <summary>
    /// Extras is a dictionary, so its contents are untyped objects.
    /// </summary>
    string Url { get; }

    string TargetUrl { get; }

    string Ref { get; }

    IDictionary<string, object> Extras { get; }
  }
}
