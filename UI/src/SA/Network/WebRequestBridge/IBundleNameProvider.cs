/*
 * Maps a URL to a bundle name.
 */
namespace SA.Network.WebRequestBridge
{
    public interface IBundleNameProvider
    {
        string GetName(string url);
    }
}
