/// <summary>
/// The sounds the vehicles play; AudioController finds each clip by its name.
/// </summary>
public enum Sounds
{
  BusMotorStart11,
  BusMotorStart12,
  BusMotorIdling10,
  BusMotorRunning10,
  BusMotorStop10,
  BusMotorBraking10
};
