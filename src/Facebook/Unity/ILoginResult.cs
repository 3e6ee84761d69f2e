namespace Facebook.Unity
{
  /// <summary>
  /// Result of a login.
  /// </summary>
  public interface ILoginResult : IResult
  {
    /// <summary>
    /// This is the token obtained by the login.
    /// </summary>
    AccessToken AccessToken { get; }
  }
}
