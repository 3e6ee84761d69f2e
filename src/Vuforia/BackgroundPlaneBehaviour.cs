namespace Vuforia
{
	/// <summary>
	/// Manages the behaviour of the background video mesh in Unity.
	/// </summary>
	public class BackgroundPlaneBehaviour : BackgroundPlaneAbstractBehaviour
	{
	}
}
