/*
 * Fills one league row or top card from a LeagueEntityInfo. The icon, power and name labels are
 * set, then the name table is repositioned to match the new label sizes. The serialized _topMode
 * picks the layout. In top mode, corporation entries show the corporation name in place of the
 * user name and hide the icon.
 */
using UI.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.LeagueScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.LeagueScreen
{
    public class LeagueEntityInfoWidget : MonoBehaviour
    {
        [SerializeField]
        private LeagueEntityIconWidget _entityIcon = null;
        [SerializeField]
        private UILabel _corporationLabel = null;
        [SerializeField]
        private UILabel _userNameLabel = null;
        [SerializeField]
        private UILabel _powerLabel = null;
        [SerializeField]
        private UITable _nameTable = null;
        [SerializeField]
        private bool _topMode = false;

        public void Setup(LeagueEntityInfo info)
        {
            _entityIcon.Setup(info);
            // The corporation tag label is visible only when the entry has a corporation name.
            _corporationLabel.gameObject.SetActive(!string.IsNullOrEmpty(info.CorporationName));
            _powerLabel.text = CommonUIHelpers.PowerValueFormat(info.Power);

            // Only top mode with corporation info takes this branch. Every other case shows the
            // user name.
            var showCorporation = _topMode && info.IsCorporation;
            if (showCorporation)
            {
                _corporationLabel.text = info.CorporationTag;
                _userNameLabel.text = info.CorporationName;
            }
            else
            {
                _corporationLabel.text = info.CorporationTag;
                _userNameLabel.text = info.UserName;
            }

            if (_topMode)
            {
                if (info.Flag.HasValue)
                {
                    _entityIcon.Setup(info.Flag.Value);
                }
                else
                {
                    _entityIcon.gameObject.SetActive(true);
                }
            }
            else
            {
                _entityIcon.Setup(info);
                _corporationLabel.color = info.NameColor;
                _userNameLabel.color = info.CorporationColor;
            }

            // This runs after the branches above and decides the icon's final visibility: hidden
            // exactly when showCorporation is true.
            _entityIcon.gameObject.SetActive(!showCorporation);
            // Label texts and visibility have changed, so the table must lay out its children
            // again.
            _nameTable.Reposition();
        }
    }
}
