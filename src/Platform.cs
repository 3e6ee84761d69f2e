/// <summary>
/// Target platform kinds; iUNKNOWN is the zero default, held in Game.Basics.platform.
/// </summary>
public enum Platform
{
  iUNKNOWN,
  iIOS,
  iANDROID,
  iPC,
  iMAC,
  iWEB
};
