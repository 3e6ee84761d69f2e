/*
 * Concrete webcam component that adds nothing to its abstract Vuforia base.
 */
namespace Vuforia
{
	public class WebCamBehaviour : WebCamAbstractBehaviour
	{
	}
}
