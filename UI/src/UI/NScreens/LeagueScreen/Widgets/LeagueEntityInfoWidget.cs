/*
 * Fills one rating row from the LeagueEntityInfo passed as view parameters each time the view
 * activates. Whether _corpFlag is assigned picks the layout. With it, corporation entries swap the
 * avatar area for a flag and skip the ship lookup, while player entries get avatar, rank, ship
 * level and ship name. Without it, a single path sets every field and toggles the player-only
 * elements by IsCorporation. Both paths apply the entry's name colours and end by writing the
 * shortened power value.
 */
using Assets.Scripts.UI.NWidgets;
using Client.Helpers;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    /// <summary>
    /// Fills the name, avatar, ship and power of a row; the layout with _corpFlag assigned also
    /// handles corporations explicitly.
    /// </summary>
    public class LeagueEntityInfoWidget : View<UI.NScreens.Core.EmptyViewModel, ViewParams<LeagueEntityInfo>>
    {
        [SerializeField] private UILabel _nameLabel;
        [SerializeField] private UILabel _playerNameLabel;
        [SerializeField] private UILabel _shipLabel;
        [SerializeField] private UILabel _powerLabel;
        [SerializeField] private NWidgetSocialAvatar _socialAvatar;
        [SerializeField] private Level _levelWidget;
        [SerializeField] private UI.NWidgets.GalaxyEntityFlagV2 _corpFlag;

        /// <summary>
        /// The branch depends on inspector wiring, not on the entry, so a given prefab takes the
        /// same path for every entry it shows.
        /// </summary>
        protected override void OnActivated()
        {
            if (_corpFlag != null)
            {
                _nameLabel.color = ViewParams.Value.NameColor;
                _playerNameLabel.color = ViewParams.Value.CorporationColor;
                if (ViewParams.Value.IsCorporation)
                {
                    // In this layout a corporation shows only its name, flag and power; the name
                    // comes from UserName, and the second label is disabled rather than cleared.
                    _levelWidget.gameObject.SetActive(false);
                    _shipLabel.gameObject.SetActive(false);
                    _playerNameLabel.enabled = false;
                    _nameLabel.text = ViewParams.Value.UserName;
                    _corpFlag.gameObject.SetActive(true);
                    // Assumes a corporation entry always has a CorporationFlag; an empty flag
                    // throws on Value.
                    _corpFlag.SetupUser(true,ViewParams.Value.CorporationFlag.Value);
                }
                else
                {
                    // Player rows turn the flag off and turn the avatar, level, ship label and
                    // second label back on, undoing what a corporation entry hides.
                    _socialAvatar.gameObject.SetActive(true);
                    _corpFlag.gameObject.SetActive(false);
                    _nameLabel.text = ViewParams.Value.UserName;
                    _playerNameLabel.text = ViewParams.Value.CorporationName;
                    // Avatar texture requested at 35×35, with the rank derived from the entry's
                    // power.
                    _socialAvatar.SetTexture(ViewParams.Value.AvatarUrl, 35, 35);
                    _socialAvatar.SetRank(SocialNetworksHelper.GetRank(ViewParams.Value.Power));
                    _levelWidget.gameObject.SetActive(true);
                    _shipLabel.gameObject.SetActive(true);
                    _playerNameLabel.enabled = true;
                    _levelWidget.SetLevel(ViewParams.Value.ShipLevel);
                    // Ship type and subtype must exist in the ship database or the lookups throw.
                    var shipData = DataBaseClient.ShipDataBase.Ships[ViewParams.Value.ShipType];
                    _shipLabel.text = shipData.ShipName[ViewParams.Value.ShipSubType];
                }
                // Power is shown shortened with a symbol rather than in full.
                _powerLabel.text = NStringHelper.ShortenNumberWithSymbol(ViewParams.Value.Power.ToString());
                return;
            }
            _nameLabel.color = ViewParams.Value.NameColor;
            _playerNameLabel.color = ViewParams.Value.CorporationColor;
            _nameLabel.text = ViewParams.Value.UserName;
            _playerNameLabel.text = ViewParams.Value.CorporationName;
            _socialAvatar.SetTexture(ViewParams.Value.AvatarUrl, 35, 35);
            _socialAvatar.SetRank(SocialNetworksHelper.GetRank(ViewParams.Value.Power));
            // In this layout the avatar is hidden for corporations, but no flag is shown in its
            // place.
            _levelWidget.gameObject.SetActive(!ViewParams.Value.IsCorporation);
            _shipLabel.gameObject.SetActive(!ViewParams.Value.IsCorporation);
            _playerNameLabel.enabled = !ViewParams.Value.IsCorporation;
            _socialAvatar.gameObject.SetActive(!ViewParams.Value.IsCorporation);
            _levelWidget.SetLevel(ViewParams.Value.ShipLevel);
            // Runs for corporation entries too, so they also need a valid ship type and subtype.
            var value = DataBaseClient.ShipDataBase.Ships[ViewParams.Value.ShipType];
            _shipLabel.text = value.ShipName[ViewParams.Value.ShipSubType];
            _powerLabel.text = NStringHelper.ShortenNumberWithSymbol(ViewParams.Value.Power.ToString());
        }
    }
}
