/*
 * Shows a GalaxyEntityViewInfo in a compact layout: a player avatar or a pirate faction sprite, a
 * level badge, and two text labels whose content is left to a format callback. Setup shows either
 * the avatar or the pirate section according to IsPirate and fills the visible one. It then passes
 * the info and a new GalaxyEntityInfoWidgetParams to the callback, using
 * GalaxyEntityInfoFormat.Default when none is given, and finally repositions the name table.
 */
using System;
using QUATELOR;
using QUATELOR.Localization;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.ExtensionMethods;
using UnityEngine;

// ReSharper disable CheckNamespace
namespace UI.NScreens.NMccScreen.Widgets
// ReSharper restore CheckNamespace
{
    public class GalaxyEntityInfoWidgetV2 : MonoBehaviour
    {
        [SerializeField]
        private NWidgetSocialAvatar _avatar;
        [SerializeField]
        private GameObject _levelContent;
        [SerializeField]
        private UILabel _levelLabel;
        [SerializeField]
        private UILabel _topLabel;
        [SerializeField]
        private UILabel _bottomLabel;
        [SerializeField]
        private UITable _nameTable;

        [SerializeField]
        private UIWidget _pirateContent;
        [SerializeField]
        private UISprite _pirateFactionSprite;

        private const string EmptyPlanetLocaleKey = "bookmarks_empty_planet";

        /// <summary>
        /// A new object is built on each read. It bundles the two labels and the pirate content
        /// object for the format callback.
        /// </summary>
        private GalaxyEntityInfoWidgetParams WidgetParams
        {
            get
            {
                return new GalaxyEntityInfoWidgetParams
                {
                    TopLabel = _topLabel,
                    BottomLabel = _bottomLabel,
                    PirateContent = _pirateContent.gameObject
                };
            }
        }

        public void Setup(GalaxyEntityViewInfo entityInfo, Action<GalaxyEntityViewInfo, GalaxyEntityInfoWidgetParams> formatHandler = null)
        {
            if (entityInfo == null || entityInfo.IsEmpty)
            {
                SetupEmptyInfo();
                return;
            }

            _avatar.gameObject.SetActive(!entityInfo.IsPirate);
            _pirateContent.gameObject.SetActive(entityInfo.IsPirate);
            // A level of 0 or less hides the badge. This covers empty infos and battle opponents
            // whose missing level GalaxyEntityViewInfo turned into 0.
            _levelContent.gameObject.SetActive(entityInfo.Level > 0);
            _levelLabel.text = entityInfo.Level.ToString();

            if (entityInfo.IsPirate)
            {
                if (_pirateFactionSprite != null)
                {
                    // For pirates, Avatar holds a sprite name from PirateStationSprites, not a
                    // URL. The sprite is sized to the pirate content's width.
                    _pirateFactionSprite.SetSpriteResizeToMaxSizeAndSnapByAspect(entityInfo.Avatar,
                        _pirateContent.width);
                }
            }
            else
            {
                _avatar.ResetToDefault(false);
                _avatar.SetTexture(entityInfo.Avatar, 50, 50, false);
                _avatar.SetRank(entityInfo.Rank);
            }

            formatHandler = formatHandler ?? GalaxyEntityInfoFormat.Default;
            formatHandler(entityInfo, WidgetParams);

            if (_nameTable != null)
            {
                _nameTable.Reposition();
            }
        }

        /// <summary>
        /// Reached for null input or an info flagged IsEmpty. The top label shows the localized
        /// empty-planet text, the bottom label is hidden, the avatar is reset with rank 0 and the
        /// level badge is hidden.
        /// </summary>
        private void SetupEmptyInfo()
        {
            if (_topLabel != null)
            {
                _topLabel.gameObject.SetActive(true);
                _topLabel.text = NLocaleSystem.GetString(EmptyPlanetLocaleKey);
            }
            if (_bottomLabel != null)
            {
                _bottomLabel.gameObject.SetActive(false);
            }
            _avatar.ResetToDefault(false);
            _avatar.SetRank(0);
            _levelContent.gameObject.SetActive(false);
        }
    }
}
