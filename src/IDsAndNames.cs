/// <summary>
/// Enumerations naming world object kinds, the info trees, and the roles of clickable buttons on
/// trees, panes and speech bubbles; each starts with None, so a default value means none.
/// </summary>
public enum ObjectType
{
  None,
  Home,
  Hotel,
  Residence,
  Tower,
  BusStop,
  GasStation,
  School,
  Barn,
  CarPort,
  LeafTree,
  FirTree,
  Person,
  Monument,
  Car
};
public enum TreeType
{
  None,
  Home,
  Resids,
  Person,
  Car
}
public enum ButtonType
{
  None,
  TreeCenter,
  TreeHome,
  TreeScene,
  TreeAbout,
  TreeProtect,
  TreeMaintain,
  TreeResidents,
  TreePerson,
  PaneBack,
  PaneNext,
  PanePrev,
  PaneGet,
  PaneClose,
  PaneOk,
  PaneAccept,
  PaneBody,
  PaneHead,
  PaneIcon,
  TreeTalk,
  TreeWishes,
  TreeGive,
  BubbleSpeakerArea,
  BubbleBrowserPrev,
  BubbleBrowserNext,
  BubbleOptionsArea,
  BubbleOptionsAnswer,
  BubbleAnswerArea,
  BubbleBrowserExit,
  TreeStats,
  TreeInventory,
  TreeMissions
};
