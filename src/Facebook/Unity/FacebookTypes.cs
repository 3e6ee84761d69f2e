namespace Facebook.Unity
{
  /// <summary>
  /// The constraint restricts callbacks to result types that implement IResult.
  /// </summary>
  public delegate void FacebookDelegate<T>(T result)
    where T : IResult;

  /// <summary>
  /// The argument tells whether Unity is shown.
  /// </summary>
  public delegate void HideUnityDelegate(bool isUnityShown);

  /// <summary>
  /// This delegate takes no arguments and returns nothing.
  /// </summary>
  public delegate void InitDelegate();

  /// <summary>
  /// Indicates the dialog mode used to render the share dialog.
  /// </summary>
  public enum ShareDialogMode
  {
    /// <summary>
    /// Specifies a mode chosen by the FB SDK.
    /// </summary>
    AUTOMATIC,

    /// <summary>
    /// Specifies a native mode. The FB app must be installed.
    /// </summary>
    NATIVE,

    /// <summary>
    /// Uses web dialogs rendered via web views.
    /// </summary>
    WEB,

    /// <summary>
    /// Uses the feed web dialog (used together with ShareLinkContent for best results).
    /// </summary>
    FEED,
  }

  /// <summary>
  /// More specific <see cref="Facebook.Unity.ActionType"/> for Open Graph.
  /// </summary>
  public enum OGActionType
  {
    /// <summary>
    /// Specifies a verb with a semantic meaning of "send" or any synonym that
    /// feels appropriate.
    /// </summary>
    SEND,

    /// <summary>
    /// Specifies a verb with a semantic meaning of "ask for" or any synonym
    /// that feels appropriate.
    /// </summary>
    ASKFOR,

    /// <summary>
    /// Specifies a verb with the semantic meaning of "turn" or any synonym
    /// that feels appropriate.
    /// </summary>
    TURN,
  }

  /// <summary>
  /// Http methods supported by the Graph API.
  /// </summary>
  public enum HttpMethod
  {
    /// <summary>
    /// GET
    /// </summary>
    GET,

    /// <summary>
    /// POST
    /// </summary>
    POST,

    /// <summary>
    /// DELETE
    /// </summary>
    DELETE,
  }

  /// <summary>
  /// This type is internal, so it cannot be seen outside its own assembly, unlike the public enums
  /// above.
  /// </summary>
  internal enum FacebookUnityPlatform
  {
    Unknown,
    Android,
    IOS,
    WebGL,
    WebPlayer,
  }
}
