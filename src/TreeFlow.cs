/// <summary>
/// Stages of a tree's display, from disabled through centering and blooming to fading.
/// </summary>
public enum TreeFlow
{
  Disabled,
  Start,
  Centering,
  Centered,
  Blooming,
  Bloomed,
  Fading
};
