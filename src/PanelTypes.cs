/// <summary>
/// Stages of a panel's inflate-then-text display, and the kinds of panel it shows.
/// </summary>
public enum PanelFlow
{
  Disabled,
  Start,
  Inflating,
  Inflated,
  Texting,
  Ready,
  Closing
};

public enum PanelType
{
  None,
  About,
  Protect,
  Maintain,
  Item,
  Stats,
  Inventory,
  Missions
};
