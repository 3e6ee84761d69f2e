namespace Facebook.Unity
{
  /// <summary>
  /// Result of refreshing the current access token.
  /// </summary>
  public interface IAccessTokenRefreshResult : IResult
  {
    /// <summary>
    /// This is the token produced by the refresh.
    /// </summary>
    AccessToken AccessToken { get; }
  }
}
