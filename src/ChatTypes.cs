/// <summary>
/// Enumerations for a chat's flow stages, the player's answer choices, and a page's position and
/// kind; each has Disabled or None as its zero default.
/// </summary>
public enum ChatFlow
{
  Disabled,
  ChatStart,
  PersonSpeaks,
  PlayerChooses,
  PlayerAnswers,
  ChatEnd
};

public enum ChatAnswer
{
  None,
  Yes,
  No,
  Sorry,
  Ok,
  Thanks,
  SureWhyNot,
  DontWorry,
  WhyNot,
  SorryNeedToGo,
  WillBeBack,
  PleaseGoOn,
  ImAllEars,
  IWillHelpYou,
  IAgree,
  IAcceptThis,
  IUnderstand
};

public enum ChatPagePos
{
  None,
  Top,
  Mid,
  End
};

public enum ChatPageType
{
  None,
  Story,
  Question
};
