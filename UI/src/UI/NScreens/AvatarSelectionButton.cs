/*
 * Sets up one avatar choice tied to an authentication type. It decides whether the button is
 * visible, whether it starts selected, and which avatar picture it shows. The choice is selected
 * when the user's current AvatarUrl equals, by ordinal comparison, the 65x65 avatar link for that
 * type.
 */
using Client.Helpers;
using Core;
using Core.Utilities;
using Core.SocialNetworks;
using SA.Common.Versioning;
using UnityEngine;

namespace UI.NScreens
{
	public class AvatarSelectionButton : MonoBehaviour
	{
        [SerializeField] private NWidgetSocialAvatar _avatar;
        [SerializeField] private UIToggle _toggle;
        [SerializeField] private UILabel _labelSocialType;

        public bool Selected { get { return _toggle.value; } }

        public AuthenticationType AvatarType { get; private set; }

		public void Setup(AuthenticationType avatarType)
		{
			AvatarType = avatarType;

            // Example: FB logged in but returning an empty link gives showButton false, so the
            // button is hidden. PP needs no link to be shown.
            bool isNetworkSupported = IsNetworkSupported(avatarType);
            string avatarLink = SocialNetworksHelper.GetSocialAvatarLink(avatarType, 65, 65);
            bool isAvatarNotNull = !string.IsNullOrEmpty(avatarLink);
            bool showButton = isNetworkSupported && (avatarType == AuthenticationType.PP || isAvatarNotNull);

            // On iPhone and Android an unsupported network hides the button and returns early, so
            // the label below is never set.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                if (isNetworkSupported == false)
                {
                    gameObject.SetActive(false);
                    return;
                }
            }

            gameObject.SetActive(showButton);

			if (showButton)
			{
                _toggle.value = IsSelected(avatarType);
                SetupAvatar(avatarType);
            }

            _labelSocialType.text = avatarType.ToString();
            // The label text is filled but always left hidden.
            _labelSocialType.gameObject.SetActive(false);
        }

        private bool IsSelected(AuthenticationType avatarType)
        {
            string link = SocialNetworksHelper.GetSocialAvatarLink(avatarType, 65, 65);
            string currentAvatarUrl = GameClient.Instance.User.AvatarUrl;
            return string.CompareOrdinal(currentAvatarUrl, link) == 0;
        }

        private void SetupAvatar(AuthenticationType avatarType)
        {
            string link = SocialNetworksHelper.GetSocialAvatarLink(avatarType, 65, 65);
            _avatar.SetRank(GameClient.Instance.User.Power);
            // The picture comes from the 65x65 link but is requested at 50x50.
            _avatar.SetTexture(link, 50, 50);
        }

        /// <summary>
        /// PP always counts as supported. Any other type needs a registered network that is both
        /// Inited and LoggedIn.
        /// </summary>
        private bool IsNetworkSupported(AuthenticationType type)
        {

            if (type == AuthenticationType.PP)
                return true;

            var network = MainApplication.Instance.MainSocialNetworks.GetNetwork(type);
            if (network == null) return false;
            var isNetworkAuthenticated = network.Inited && network.LoggedIn;
            return isNetworkAuthenticated;
        }
    }
}
