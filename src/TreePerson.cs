/// <summary>
/// Entries of the person info tree, starting back at the residents.
/// </summary>
public enum TreePerson
{
  Resids,
  About,
  Talk,
  Wishes,
  Give
};
