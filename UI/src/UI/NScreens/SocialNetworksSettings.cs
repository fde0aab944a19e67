/*
 * Fills the social section of a settings panel: the avatar, an overall login status and one login
 * button each for Facebook, Game Center and Google Play. Setup is deferred to the first Update
 * after each enable, so the panel rereads the current network state every time it is shown. It
 * also listens for avatar-change warnings and refreshes the avatar when one fires.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using SA.Common.Versioning;
using UnityEngine;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;

namespace UI.NScreens
{
    public class SocialNetworksSettings : MonoBehaviour
    {
        #region Serialize fields

        [SerializeField] private NWidgetSocialAvatar _avatar;
        [SerializeField] private SocialLoginButton _facebookButton;
        [SerializeField] private SocialLoginButton _gameCenterButton;
        [SerializeField] private SocialLoginButton _googlePlayButton;
        [SerializeField] private SocialStatusWidget _statusWidget;
        [SerializeField] private UITable _buttonsTable;

        #endregion

        #region Private fields

        private bool _inited;

        private readonly List<AuthenticationType> _allowedNetworkTypes = new List<AuthenticationType> { AuthenticationType.FB, AuthenticationType.GC, AuthenticationType.GP };

        #endregion

        #region Private methods

        private void Setup()
        {
            Subscribe();

            SetupAvatar();
            SetupToggles();
        }

        private void Subscribe()
        {
            IUserWarnings userWarnings = GameClient.Instance.LogicContext.UserWarnings;

            // Removing before adding keeps a single subscription even though Setup runs after
            // every enable.
            userWarnings.AvatarChanged -= OnAvatarChanged;
            userWarnings.AvatarChanged += OnAvatarChanged;
        }

        private void SetupAvatar()
        {
            // The avatar is only refreshed while its object is active in the hierarchy.
            if (_avatar != null && _avatar.gameObject != null && _avatar.gameObject.activeInHierarchy)
            {
                _avatar.SetTexture(GameClient.Instance.User.AvatarUrl, 50, 50);
                _avatar.SetRank(GameClient.Instance.User.Power);
            }
        }

        private void SetupToggles()
        {
            List<Core.SocialNetworks.ISocialNetwork> networks = Core.MainApplication.Instance.MainSocialNetworks.GetNetworks();
            // The status counts as logged in when at least one network of the three allowed types
            // is logged in; networks of other types are ignored.
            bool logged = networks.Any(n => _allowedNetworkTypes.Contains(n.Type) && n.LoggedIn);

            _statusWidget.SetStatus(logged);

            _facebookButton.Setup(AuthenticationType.FB);
            _gameCenterButton.Setup(AuthenticationType.GC);
            _googlePlayButton.Setup(AuthenticationType.GP);

            // Repositioning comes after the button setups because Setup may hide buttons, and the
            // table must close the gaps.
            _buttonsTable.Reposition();
        }

        #endregion

        private void OnAvatarChanged(string avatarUrl)
        {
            SetupAvatar();
        }

        private void OnEnable()
        {
            // Clearing the flag makes the next Update run Setup again.
            _inited = false;
        }

        private void Update()
        {
            // The flag ensures Setup runs once per enable, on the first frame rather than in
            // OnEnable itself.
            if (!_inited)
            {
                _inited = true;
                Setup();
            }
        }
    }
}
