// Plain stand-in of the Vuforia AR device SDK: only the types and members the scripts use.
namespace Vuforia
{
	public interface IUnityPlayer
	{
	}

	public class NullUnityPlayer : IUnityPlayer
	{
	}

	public class AndroidUnityPlayer : IUnityPlayer
	{
	}

	public class IOSUnityPlayer : IUnityPlayer
	{
	}

	public class PlayModeUnityPlayer : IUnityPlayer
	{
	}
}
