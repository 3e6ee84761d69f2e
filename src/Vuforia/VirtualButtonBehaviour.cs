/*
 * Concrete virtual button component that adds nothing to its abstract Vuforia base.
 */
namespace Vuforia
{
	public class VirtualButtonBehaviour : VirtualButtonAbstractBehaviour
	{
	}
}
