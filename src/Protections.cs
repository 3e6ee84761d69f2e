/// <summary>
/// Protection levels listed from Free to Full, with Free as the zero default.
/// </summary>
public enum Protections
{
  Free,
  Basic,
  High,
  Full
};
