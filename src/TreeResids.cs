/// <summary>
/// Entries of the residents tree: the home followed by nine person slots.
/// </summary>
public enum TreeResids
{
  Home,
  Person1,
  Person2,
  Person3,
  Person4,
  Person5,
  Person6,
  Person7,
  Person8,
  Person9
};
