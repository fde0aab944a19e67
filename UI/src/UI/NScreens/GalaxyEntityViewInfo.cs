/*
 * Flattens four sources of galaxy-entity data into one read-only record for UI widgets: a galaxy
 * map entity, the client's own UserPlanet, a report participant or a battle report opponent. Each
 * constructor calls SetupEmptyEntity on null input or an unrecognised subtype, which sets IsEmpty
 * and blanks the strings. NPC data goes through SetupPirate, which sets IsPirate and stores a
 * sprite name rather than an image URL in Avatar. Player data is copied field by field. Properties
 * are set only from the constructors and the two private setup methods they call.
 */
using System.Collections.Generic;
using Client.Helpers;
using QUATELOR.Localization;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Participants;

// ReSharper disable CheckNamespace
namespace UI.NScreens
// ReSharper restore CheckNamespace
{
    public class GalaxyEntityViewInfo
    {
        /// <summary>
        /// Every NpcFaction that SetupPirate may look up needs an entry here, because a missing key
        /// makes the dictionary indexer throw. None maps to an empty sprite name.
        /// </summary>
        public static readonly Dictionary<NpcFaction, string> PirateStationSprites = new Dictionary<NpcFaction, string>
        {
            {NpcFaction.None, string.Empty},
            {NpcFaction.Metal, "icon_piratebase_metal"},
            {NpcFaction.Polymer, "icon_piratebase_polymers"},
            {NpcFaction.Antimatter, "icon_piratebase_antimatter"}
        };

        public GalaxyEntityViewInfo(GalaxyEntity galaxyEntity)
        {
            if (galaxyEntity == null)
            {
                SetupEmptyEntity();
                return;
            }
            var npcStation = galaxyEntity as NpcStation;
            var planet = galaxyEntity as ClientGalaxyPlanet;

            // Rank is computed before the type checks. If the entity is neither an NpcStation nor
            // a ClientGalaxyPlanet, SetupEmptyEntity below overwrites it with an empty string.
            Rank = SocialNetworksHelper.GetRank(galaxyEntity.UserPower);

            if (npcStation != null)
            {
                SetupPirate(npcStation.Faction, npcStation.Level);
            }
            else if (planet != null)
            {
                Level = planet.MccLevel;
                Name = planet.UserName;
                Avatar = planet.AvatarUrl;
                InCorporation = planet.IsInCorporation;
                CorpName = planet.CorporationName;
                CorpTag = planet.CorporationTag;
                CorpFlag = planet.CorporationFlag;
            }
            else
            {
                SetupEmptyEntity();
            }
        }

        public GalaxyEntityViewInfo(UserPlanet planet)
        {
            if (planet == null)
            {
                SetupEmptyEntity();
                return;
            }

            // Rank, avatar and corporation come from GameClient.Instance.User, not from the
            // planet, so they show the client user's data whatever planet is passed. Only Level
            // and Name are read from the planet itself.
            var user = GameClient.Instance.User;

            Level = planet.MccLevel;
            Rank = SocialNetworksHelper.GetRank(user.Power);
            Name = planet.UserName;
            Avatar = user.AvatarUrl;
            InCorporation = user.Corporations.InCorporation;
            // Outside a corporation, name and tag become empty strings and the flag gets its
            // default value.
            CorpName = InCorporation ? user.Corporations.Name : string.Empty;
            CorpTag = InCorporation ? user.Corporations.Tag : string.Empty;
            CorpFlag = InCorporation ? user.Corporations.Flag : default(CorporationFlag);
        }

        public GalaxyEntityViewInfo(ParticipantInfo participant)
        {
            if (participant == null)
            {
                SetupEmptyEntity();
                return;
            }

            Rank = SocialNetworksHelper.GetRank(participant.Power);

            var npcParticipant = participant as NpcParticipantInfo;
            var userParticipant = participant as UserParticipantInfo;

            if (npcParticipant != null)
            {
                SetupPirate(npcParticipant.Faction, npcParticipant.Level);
            }
            else if (userParticipant != null)
            {
                Name = userParticipant.Name;
                // Membership is inferred from the tag field. A participant with a null or empty
                // Corporation counts as unaffiliated even if CorporationName is set.
                InCorporation = !string.IsNullOrEmpty(userParticipant.Corporation);
                CorpName = userParticipant.CorporationName;
                CorpTag = userParticipant.Corporation;
                CorpFlag = userParticipant.CorporationFlag != null ? userParticipant.CorporationFlag.Value : default(CorporationFlag);
                Level = userParticipant.Level;
                Avatar = userParticipant.AvatarUri;
            }
            else
            {
                SetupEmptyEntity();
            }
        }

        public GalaxyEntityViewInfo(BattleReport.Opponent opponent)
        {
            if (opponent == null)
            {
                SetupEmptyEntity();
                return;
            }

            Rank = SocialNetworksHelper.GetRank(opponent.GetPower());

            if (opponent.Type == BattleReport.OpponentType.Npc)
            {
                // Opponent levels are nullable, and a missing level becomes 0.
                // GalaxyEntityInfoWidgetV2 hides its level badge for 0.
                SetupPirate(opponent.Faction, opponent.Level ?? 0);
            }
            else
            {
                Level = opponent.Level ?? 0;
                // Unlike the participant constructor, membership here is inferred from
                // CorporationName, not from the tag.
                InCorporation = !string.IsNullOrEmpty(opponent.CorporationName);
                Name = opponent.UserName;
                CorpName = opponent.CorporationName;
                CorpTag = opponent.UserCorporation;
                CorpFlag = opponent.CorporationFlag ?? default(CorporationFlag);
                Avatar = opponent.AvatarUri;
            }
        }

        public string Name { get; private set; }
        public bool InCorporation { get; private set; }
        public string CorpName { get; private set; }
        public string CorpTag { get; private set; }
        public CorporationFlag CorpFlag { get; private set; }
        public int Level { get; private set; }
        public string Rank { get; private set; }
        public string Avatar { get; private set; }
        public bool IsPirate { get; private set; }
        public NpcFaction PirateFaction { get; private set; }
        public bool IsEmpty { get; private set; }

        private void SetupPirate(NpcFaction? faction, int level)
        {
            IsPirate = true;
            // The locale key is the faction's enum name prefixed and lower-cased, so Metal gives
            // "npc_metal". A null faction concatenates as an empty string, giving "npc_".
            Name = NLocaleSystem.GetString(("npc_" + faction).ToLowerInvariant());
            CorpName = string.Empty;
            CorpTag = string.Empty;
            // A null faction is looked up as None, which yields an empty sprite name.
            Avatar = PirateStationSprites[faction ?? NpcFaction.None];
            PirateFaction = faction ?? NpcFaction.None;
            Level = level;
        }

        /// <summary>
        /// When a constructor falls back here, Level, IsPirate, InCorporation and CorpFlag have not
        /// yet been assigned, so they keep their type defaults (0, false, false, default flag).
        /// </summary>
        private void SetupEmptyEntity()
        {
            IsEmpty = true;
            Name = string.Empty;
            CorpName = string.Empty;
            CorpTag = string.Empty;
            Rank = string.Empty;
            Avatar = string.Empty;
        }
    }
}
