using SA.Common.Versioning;

namespace Core.SocialNetworks
{
    /// <summary>
    /// Game Center sign-in on iOS.
    /// </summary>
    public class MainGameCenter : PlatformSocialNetwork
    {
        public override AuthenticationType Type
        {
            get { return AuthenticationType.GC; }
        }
    }
}
