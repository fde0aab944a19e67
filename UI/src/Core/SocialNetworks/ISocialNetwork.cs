/*
 * Abstracts a social network account with init, automatic or manual authentication, logout and
 * uninit. The asynchronous steps report a bool through callbacks, and Inited, LoggedIn, UserName
 * and UserId expose the resulting state.
 */
using SA.Common.Versioning;

namespace Core.SocialNetworks
{
    public interface ISocialNetwork
    {
        AuthenticationType	Type		{ get; }

        bool				Inited		{ get; }
        
        bool				LoggedIn	{ get; }
        
        string				UserName	{ get; }
        
        string				UserId		{ get; }
        
        void Init				(bool debug, System.Action<bool> callback);

        void AutoAuthenticate	(System.Action<bool> callback);

		void ManualAuthenticate	(System.Action<bool> callback);

        void Logout				();

        void Uninit				();
    }
}
