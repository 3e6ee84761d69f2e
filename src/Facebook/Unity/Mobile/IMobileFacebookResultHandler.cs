/*
 * Counterpart that takes parsed ResultContainer objects instead of raw strings for the same three
 * mobile completions: app invite, token refresh and deferred app link fetch.
 */
namespace Facebook.Unity.Mobile
{
  using Facebook.Unity;

  internal interface IMobileFacebookResultHandler : IFacebookResultHandler
  {
    void OnAppInviteComplete(ResultContainer resultContainer);

    void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);

    void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);
  }
}
