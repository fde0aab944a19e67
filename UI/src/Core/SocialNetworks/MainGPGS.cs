using SA.Common.Versioning;

namespace Core.SocialNetworks
{
    /// <summary>
    /// Google Play Games sign-in on Android.
    /// </summary>
    public class MainGPGS : PlatformSocialNetwork
    {
        public override AuthenticationType Type
        {
            get { return AuthenticationType.GP; }
        }
    }
}
