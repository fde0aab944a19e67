/*
 * Fills a widget's avatar, rank, power, name and corporation labels from either a report
 * participant or a galaxy map entity. Both Setup overloads clear the cached corporation strings
 * and send null or empty input to SetupEmptyPlanet. They then branch: NPCs get a default avatar,
 * with the upper-cased localized pirates text as both corporation name and tag, while players go
 * through SetupGalaxyEntity, which reads the map's ClientGalaxyPlanet data. The cached
 * _entityName, _corpName and _corpTag are written in that branch and turned into label text only
 * at the end by SetupLabels, after which Reposition re-lays out the name table. _rank, _powerLabel
 * and _nicknameTable are null-checked wherever they are used.
 */
using Client.Helpers;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Participants;
using UI.Helpers;
using UI.NWidgets;
using UnityEngine;

// ReSharper disable CheckNamespace
namespace UI.NScreens.NMccScreen.Widgets
// ReSharper restore CheckNamespace
{
    public class GalaxyEntityInfoWidget : MonoBehaviour
    {
        [SerializeField]
        private NWidgetSocialAvatar _avatar;
        [SerializeField]
        private NRankWidget _rank;
        [SerializeField]
        private UILabel _nameLabel;
        [SerializeField]
        private UILabel _corpLabel;
        [SerializeField]
        private UILabel _powerLabel;
        [SerializeField]
        private UITable _nicknameTable;

        /// <summary>
        /// _nameLabelFormat and _corpLabelFormat are templates with {entityName}, {corpName} and
        /// {corpTag} placeholders, used only when _customLabelFormat is set. _tagFormat is a
        /// string.Format pattern whose {0} receives the tag.
        /// </summary>
        [SerializeField]
        private string _nameLabelFormat;
        [SerializeField]
        private string _corpLabelFormat;
        [SerializeField]
        private string _tagFormat;
        [SerializeField]
        private bool _customLabelFormat;
        /// <summary>
        /// Applies only to the default label path, where the corporation label then shows the
        /// wrapped tag without the corporation name.
        /// </summary>
        [SerializeField]
        private bool _corpTagOnly;

        private const string PiratesLocaleKey = "galaxy_entity_pirates";
        private const string EmptyPlanetLocaleKey = "bookmarks_empty_planet";

        /// <summary>
        /// Per-call cache filled by the Setup branches and read by SetupLabels. Only the
        /// corporation fields are reset at the start of each call.
        /// </summary>
        private string _entityName;
        private string _corpName;
        private string _corpTag;

        public void Setup(ParticipantInfo participant)
        {
            ResetCorporationTagAndName();

            if (participant == null)
            {
                SetupEmptyPlanet();
                return;
            }

            // For a player, SetupGalaxyEntity replaces this with the map planet's UserName when
            // the looked-up entity is a ClientGalaxyPlanet.
            _entityName = participant.Name;

            var npcParticipant = participant as NpcParticipantInfo;
            if (npcParticipant != null)
            {
                var name = QUATELOR.Localization.NLocaleSystem.GetString(PiratesLocaleKey).ToUpperInvariant();
                _corpName = name;
                _corpTag = name;

                _avatar.ResetToDefault(true);
                _avatar.SetTexture(string.Empty, 0, 0, true);
                _avatar.SetRank(SocialNetworksHelper.GetRank(npcParticipant.Power));

                if (_rank != null)
                {
                    _rank.SetRank(npcParticipant.Level);
                }
            }
            else
            {
                var user = participant as UserParticipantInfo;
                if (user == null)
                    return;

                // If the lookup yields null or a non-planet entity, the cast in SetupGalaxyEntity
                // fails. The avatar then falls back to its default and the rank widget shows 1,
                // while the name stays the participant's and the corporation stays empty.
                var entity = GameClient.Instance.UserGalaxy.GetEntity(participant.Id);
                SetupGalaxyEntity(entity, participant.Power);
            }

            SetupPower(participant.Power);
            SetupLabels();
            Reposition();
        }

        public void Setup(GalaxyEntity galaxyEntity)
        {
            ResetCorporationTagAndName();

            if (galaxyEntity == null || galaxyEntity.IsEmpty)
            {
                SetupEmptyPlanet();
                return;
            }

            _entityName = galaxyEntity.Name;
            if (_powerLabel != null)
            {
                _powerLabel.text = CommonUIHelpers.PowerValueFormat(galaxyEntity.UserPower);
            }
            // The corporation label is hidden up front, and SetupLabels decides whether to show it
            // again once the corporation strings are known.
            _corpLabel.gameObject.SetActive(false);

            var npcStation = galaxyEntity as NpcStation;
            if (npcStation != null)
            {
                _nameLabel.text = galaxyEntity.Name;
                var name = QUATELOR.Localization.NLocaleSystem.GetString(PiratesLocaleKey).ToUpperInvariant();
                _corpName = name;
                _corpTag = name;

                _avatar.ResetToDefault(true);
                _avatar.SetTexture(string.Empty, 0, 0, true);
                _avatar.SetRank(SocialNetworksHelper.GetRank(npcStation.UserPower));

                if (_rank != null)
                {
                    _rank.SetRank(npcStation.Level);
                }
            }
            else
            {
                SetupGalaxyEntity(galaxyEntity, galaxyEntity.UserPower);
            }

            SetupPower(galaxyEntity.UserPower);
            SetupLabels();
            Reposition();
        }

        /// <summary>
        /// A new format takes effect only at the next Setup call, and only when _customLabelFormat
        /// is true, because labels are built in SetupLabels.
        /// </summary>
        public void SetNameLabelFormat(string format)
        {
            _nameLabelFormat = format;
        }

        public void SetCorpLabelFormat(string format)
        {
            _corpLabelFormat = format;
        }

        /// <summary>
        /// Power is passed separately so the participant path can use the report's power rather
        /// than the galaxy entity's own. The corporation fields are reset again, so a planet
        /// outside a corporation ends with an empty name and tag.
        /// </summary>
        private void SetupGalaxyEntity(GalaxyEntity galaxyEntity, long power)
        {
            ResetCorporationTagAndName();

            var planet = galaxyEntity as ClientGalaxyPlanet;
            if (planet != null)
            {
                _entityName = planet.UserName;
                _nameLabel.text = planet.UserName;

                _avatar.SetTexture(planet.AvatarUrl, 50, 50, false);
                _avatar.SetRank(SocialNetworksHelper.GetRank(power));

                if (_rank != null)
                {
                    _rank.SetRank(planet.MccLevel);
                }

                if (planet.IsInCorporation)
                {
                    _corpName = planet.CorporationName;
                    _corpTag = planet.CorporationTag;
                }
            }
            else
            {
                _avatar.ResetToDefault(false);
                _avatar.SetTexture(string.Empty, 0, 0, true);
                _avatar.SetRank(SocialNetworksHelper.GetRank(power));

                if (_rank != null)
                {
                    // A non-planet entity has no MCC level to show, so the rank widget falls back
                    // to 1.
                    _rank.SetRank(1);
                }
            }
        }

        private void ResetCorporationTagAndName()
        {
            _corpName = string.Empty;
            _corpTag = string.Empty;
        }

        private void SetupLabels()
        {
            if (_customLabelFormat)
            {
                FormatLabels(_entityName, _corpName, _corpTag);
            }
            else
            {
                var corpTag = CorporationsUIHelper.PrepareTagWithRoundBraces(_corpTag);

                _nameLabel.text = _entityName;

                // The corporation label is hidden only when the combined string is null or empty,
                // so an entity that ends with both name and tag empty shows no corporation line.
                var corpLabelValue = _corpTagOnly ? corpTag : _corpName + corpTag;
                _corpLabel.gameObject.SetActive(!string.IsNullOrEmpty(corpLabelValue));
                _corpLabel.text = corpLabelValue;
            }
        }

        private void SetupPower(long power)
        {
            if (_powerLabel != null)
            {
                _powerLabel.text = CommonUIHelpers.PowerValueFormat(power);
            }
        }

        private void SetupEmptyPlanet()
        {
            if (_nameLabel != null)
            {
                _nameLabel.gameObject.SetActive(true);
            }

            if (_corpLabel != null)
            {
                _corpLabel.gameObject.SetActive(false);
            }

            if (_rank != null)
            {
                // Rank 0 marks the slot as holding no entity.
                _rank.SetRank(0);
            }

            if (_nameLabel != null)
            {
                _nameLabel.text = QUATELOR.Localization.NLocaleSystem.GetString(EmptyPlanetLocaleKey);
            }
            Reposition();
        }

        /// <summary>
        /// UITable recomputes its children's positions. This must run after label text or
        /// visibility changes, or the table keeps the positions of the previous layout.
        /// </summary>
        private void Reposition()
        {
            if (_nicknameTable != null)
                _nicknameTable.Reposition();
        }

        private void FormatLabels(string entityName, string corpName, string corpTag)
        {
            entityName = entityName ?? string.Empty;
            corpName = corpName ?? string.Empty;
            // The tag is wrapped only when present, so an unaffiliated entity leaves {corpTag}
            // blank. For example, _tagFormat "[{0}]" with tag "ABC" gives "[ABC]", and
            // _nameLabelFormat "{entityName} {corpTag}" with name "Vega" then yields "Vega [ABC]".
            corpTag = !string.IsNullOrEmpty(corpTag) ? string.Format(_tagFormat, corpTag) : string.Empty;

            var nameLabel = _nameLabelFormat
                .Replace("{entityName}", entityName)
                .Replace("{corpName}", corpName)
                .Replace("{corpTag}", corpTag);

            var corpLabel = _corpLabelFormat
                .Replace("{entityName}", entityName)
                .Replace("{corpName}", corpName)
                .Replace("{corpTag}", corpTag);

            // A label whose format is empty is left untouched, so a widget can use custom
            // formatting for just one of its two labels.
            if (!string.IsNullOrEmpty(_nameLabelFormat))
            {
                _nameLabel.gameObject.SetActive(!string.IsNullOrEmpty(nameLabel));
                _nameLabel.text = nameLabel;
            }

            if (!string.IsNullOrEmpty(_corpLabelFormat))
            {
                _corpLabel.gameObject.SetActive(!string.IsNullOrEmpty(corpLabel));
                _corpLabel.text = corpLabel;
            }
        }
    }
}
