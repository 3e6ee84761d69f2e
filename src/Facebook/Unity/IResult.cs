/*
 * Common shape of an SDK call result: error text, parsed dictionary, raw payload and a cancel
 * flag.
 */
namespace Facebook.Unity
{
  using System.Collections.Generic;

  public interface IResult
  {
    string Error { get; }

    IDictionary<string, object> ResultDictionary { get; }

    string RawResult { get; }

    bool Cancelled { get; }
  }
}
