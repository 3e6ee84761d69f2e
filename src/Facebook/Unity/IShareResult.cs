namespace Facebook.Unity
{
  /// <summary>
  /// Result of a share operation.
  /// </summary>
  public interface IShareResult : IResult
  {
    /// <summary>
    /// Gets the post id for the share operation. This post id is specific to
    /// the application by whom the share is performed.
    /// </summary>
    string PostId { get; }
  }
}
