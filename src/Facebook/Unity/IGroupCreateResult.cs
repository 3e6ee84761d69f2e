namespace Facebook.Unity
{
  /// <summary>
  /// Result of creating a group.
  /// </summary>
  public interface IGroupCreateResult : IResult
  {
    /// <summary>
    /// The group id is returned as a string.
    /// </summary>
    string GroupId { get; }
  }
}
