/*
 * Supplies request settings: a URL for each UrlType, platform, version and language strings, a
 * retry limit and a delay for each retry.
 */
namespace SA.Network
{
    public interface IHttpRequestHelper
    {
        string GetUrl(UrlType urlType);
        string Platform { get; }
        string Version { get; }
        string Lang { get; }
        
        int MaxRetries { get; }
        float GetRetryDelay(int retry);
    }

    public enum UrlType
    {
        Cdn,
        Manifest,
        AssetsManifest,
    }
}
