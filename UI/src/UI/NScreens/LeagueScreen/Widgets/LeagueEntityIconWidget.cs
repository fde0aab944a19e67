/*
 * Shows either a user avatar with a rank or a corporation flag, turning one object on and the
 * other off. The Setup overloads accept a league entry, a flag, a user, raw avatar data or just a
 * league type, and every one ends in either the avatar path or the flag path. Flag handling uses
 * the serialized GalaxyEntityFlagV2 when it is assigned and falls back to the hidden
 * NCorpFlagWidget field otherwise.
 */
using Client.Helpers;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.Corporations;
using UI.NScreens.LeagueScreen.Model;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueEntityIconWidget : MonoBehaviour
    {
        [SerializeField] private NWidgetSocialAvatar _userAvatar;

        [HideInInspector] [SerializeField] private NCorpFlagWidget _corporationFlag;
        [SerializeField] private UI.NWidgets.GalaxyEntityFlagV2 _corpFlag;

        private UIWidget _widget;
        /// <summary>
        /// Fetched from this GameObject on first access and cached in _widget.
        /// </summary>
        public UIWidget Widget => _widget ?? (_widget = GetComponent<UIWidget>());

        public void Setup(LeagueEntityInfo info)
        {
            _userAvatar.UseThinFrame = true;
            _userAvatar.gameObject.SetActive(!info.IsCorporation);
            SetCorpFlagActive(info.IsCorporation);

            if (info.IsCorporation)
            {
                // When a corporation entry has no flag value, the flag object is shown but keeps
                // whatever its previous setup put in it.
                if (info.Flag.HasValue)
                {
                    SetupCorpFlag(info.Flag.Value);
                }
            }
            else
            {
                // The avatar is requested at 50 by 50, and the rank text is derived from the
                // entry's power.
                _userAvatar.SetTexture(info.AvatarUrl, 50, 50, false);
                _userAvatar.SetRank(SocialNetworksHelper.GetRank(info.Power));
            }
        }

        private void SetCorpFlagActive(bool isActive)
        {
            if (_corpFlag != null)
            {
                _corpFlag.gameObject.SetActive(isActive);
            }
            else
            {
                _corporationFlag.gameObject.SetActive(isActive);
            }
        }

        private void SetupCorpFlag(CorporationFlag flag)
        {
            if (_corpFlag != null)
            {
                _corpFlag.SetupUser(true, flag, true);
            }
            else
            {
                _corporationFlag.Setup(flag);
            }
        }

        public void Setup(CorporationFlag flag)
        {
            _userAvatar.gameObject.SetActive(false);
            SetCorpFlagActive(true);

            SetupCorpFlag(flag);
        }

        public void Setup(User user)
        {
            Setup(user.AvatarUrl, SocialNetworksHelper.GetRank(user.Power));
        }

        public void Setup(string avatarUrl, string rank)
        {
            _userAvatar.UseThinFrame = true;
            _userAvatar.gameObject.SetActive(true);
            SetCorpFlagActive(false);

            _userAvatar.SetTexture(avatarUrl, 50, 50, false);
            _userAvatar.SetRank(rank);
        }

        public void Setup(LeagueType type)
        {
            if (type == LeagueType.Player)
            {
                Setup(GameClient.Instance.User);
            }
            else if (GameClient.Instance.User.Corporations.InCorporation)
            {
                // For a non-player type with no corporation nothing is changed, so the widget
                // keeps what it showed before.
                Setup(GameClient.Instance.User.Corporations.Flag);
            }
        }
    }
}
