// Plain stand-in of the Facebook sign-in SDK (Facebook.Unity): only the types the scripts name.
namespace Facebook.Unity
{
  public class ResultContainer
  {
  }
}
