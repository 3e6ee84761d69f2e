/*
 * Adds a callback id to the common result, visible only inside the SDK assembly.
 */
namespace Facebook.Unity
{
  internal interface IInternalResult : IResult
  {
    string CallbackId { get; }
  }
}
