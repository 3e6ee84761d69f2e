/// <summary>
/// Named placements, with Middle as the zero default value.
/// </summary>
public enum Position
{
  Middle,
  Bottom,
  Bottom02
};
