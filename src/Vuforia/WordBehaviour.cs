/*
 * Concrete word component that adds nothing to its abstract Vuforia base.
 */
namespace Vuforia
{
	public class WordBehaviour : WordAbstractBehaviour
	{
	}
}
