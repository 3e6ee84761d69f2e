/// <summary>
/// Gender and species categories for persons; None is the default of each.
/// </summary>
public enum PersonGender
{
  None,
  Male,
  Female
};
public enum PersonSpecies
{
  None,
  Human,
  Mixed,
  Animal
};
