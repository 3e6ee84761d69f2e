/// <summary>
/// Entries of the home info tree, from the scene view to the residents.
/// </summary>
public enum TreeHome
{
  Scene,
  About,
  Protect,
  Maintain,
  Resids
};
