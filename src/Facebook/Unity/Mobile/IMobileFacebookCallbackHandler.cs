/*
 * Receives raw string messages for app invite, token refresh and deferred app link completions, on
 * top of the base handler.
 */
namespace Facebook.Unity.Mobile
{
  internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
  {
    void OnAppInviteComplete(string message);
    void OnRefreshCurrentAccessTokenComplete(string message);
    void OnFetchDeferredAppLinkComplete(string message);
  }
}
