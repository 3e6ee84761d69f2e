/// <summary>
/// Opening and closing states of a book UI, plus the pages it shows, grouped by home, residents,
/// person and car.
/// </summary>
public enum DiaBook
{
  Closed,
  Opening,
  Open,
  OpenClose,
  Closing
};

public enum DiaBookPage
{
  None,
  HomeTree,
  HomeAbout,
  HomeProtect,
  HomeMaintain,
  ResidsTree,
  PersonTree,
  PersonAbout,
  PersonTalk,
  PersonWishes,
  PersonGive,
  CarTree,
  CarStats,
  CarInventory,
  CarMissions
};
