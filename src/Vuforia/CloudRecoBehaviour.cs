namespace Vuforia
{
	/// <summary>
	/// A primary API for accessing Cloud Reco functionality
	/// </summary>
	public class CloudRecoBehaviour : CloudRecoAbstractBehaviour
	{
	}
}
