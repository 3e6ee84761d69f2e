/// <summary>
/// Entries of the car info tree, starting from the scene view.
/// </summary>
public enum TreeCar
{
  Scene,
  About,
  Inventory,
  Missions
};
