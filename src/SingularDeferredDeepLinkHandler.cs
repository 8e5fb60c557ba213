/// <summary>
/// Callback contract whose single method receives a deferred deep link as a string.
/// </summary>
public interface SingularDeferredDeepLinkHandler
{
    void OnDeferredDeepLink(string deepLink);
}
