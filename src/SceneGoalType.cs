/// <summary>
/// Kinds of goal a scene can point at, such as a bus stop or a door.
/// </summary>
public enum SceneGoalType
{
  Me,
  BusStop,
  BusDoor,
  SchoolDoor,
  Other
};
