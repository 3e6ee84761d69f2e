namespace Facebook.Unity
{
  using System.Collections.Generic;
  using UnityEngine;

  /// <summary>
  /// Result of a Graph API call.
  /// </summary>
  public interface IGraphResult : IResult
  {
    /// <summary>
    /// ResultList holds untyped objects, and Texture carries image data as a Texture2D.
    /// </summary>
    IList<object> ResultList { get; }

    Texture2D Texture { get; }
  }
}
