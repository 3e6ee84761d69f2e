/// <summary>
/// Maintenance levels listed from Poor to Top, with Poor as the zero default.
/// </summary>
public enum Maintenances
{
  Poor,
  Fair,
  Good,
  Top
};
