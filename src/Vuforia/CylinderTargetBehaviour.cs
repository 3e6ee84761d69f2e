namespace Vuforia
{
	/// <summary>
	/// A custom handler that implements the CylinderTargetInterface Abstract Behaviour.
	/// </summary>
	public class CylinderTargetBehaviour : CylinderTargetAbstractBehaviour
	{
	}
}
