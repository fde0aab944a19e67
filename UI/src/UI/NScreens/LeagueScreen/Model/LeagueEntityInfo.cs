/*
 * One row of a league table: a user, a corporation, or a separator that marks a range of
 * positions. The user and corporation constructors copy identity and corporation data, then share
 * Setup for rating, power, league and colours. The separator constructor fills only the range and
 * leaves the other properties at their defaults. Corporation name, tag and flag are read through
 * CorporationInfo and are null when it is null.
 */
using QUATELOR.Common.Helpers.NConstants;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Model
{
    public class LeagueEntityInfo
    {
        private static readonly Color NameLabelColor = NColoursHelper.HexToColor("427CC4FF");
        private static readonly Color CorporationLabelColor = NColoursHelper.HexToColor("A1CBFFFF");

        public LeagueEntityInfo(LeagueUser user, LeagueEntity myEntity)
        {
            IsCorporation = false;
            Id = user.Id;
            CorporationInfo = user.Corporation;
            UserName = user.Name;
            AvatarUrl = user.AvatarUrl;

            Setup(user, myEntity);
        }

        /// <summary>
        /// A corporation row puts the corporation name in UserName; without Info, UserName stays
        /// null.
        /// </summary>
        public LeagueEntityInfo(LeagueCorporation corporation, LeagueEntity myEntity)
        {
            IsCorporation = true;
            Id = corporation.Id;
            CorporationInfo = corporation.Info;
            if (corporation.Info != null) UserName = corporation.Info.Name;

            Setup(corporation, myEntity);
        }

        /// <summary>
        /// LeagueEntityInfoProvider passes the first position after the break and the page-capped
        /// end of the range.
        /// </summary>
        public LeagueEntityInfo(int separatorFrom, int separatorTo)
        {
            IsSeparator = true;
            SeparatorFrom = separatorFrom;
            SeparatorTo = separatorTo;
        }

        public int Id { get; private set; }
        public bool IsCorporation { get; private set; }
        public int Rating { get; private set; }
        public int RatingChange { get; private set; }
        public string UserName { get; private set; }
        public long Power { get; private set; }
        public LeagueLevel League { get; private set; }
        public bool IsCurrent { get; private set; }
        public bool IsSeparator { get; private set; }
        public int SeparatorFrom { get; private set; }
        public int SeparatorTo { get; private set; }
        public Color NameColor { get; private set; }
        public Color CorporationColor { get; private set; }
        public Texture Avatar { get; private set; }
        public string AvatarUrl { get; set; }
        public PublicCorporationInfo CorporationInfo { get; private set; }
        public string CorporationName { get { return CorporationInfo != null ? CorporationInfo.Name : null; } }
        public string CorporationTag { get { return CorporationInfo != null ? GetCorporationTag(CorporationInfo) : null; } }
        public CorporationFlag? Flag { get { return CorporationInfo == null ? null : CorporationInfo.Flag; } }

        /// <summary>
        /// Rating holds the league position, and RatingChange holds the entity's Offset.
        /// </summary>
        private void Setup(LeagueEntity source, LeagueEntity currentEntity)
        {
            Rating = source.LeaguePosition;
            RatingChange = source.Offset;
            Power = source.Power;
            League = (LeagueLevel)source.LeagueId;
            IsCurrent = IsCurrentEntity(source, currentEntity);
            NameColor = NameLabelColor;
            CorporationColor = CorporationLabelColor;
        }

        /// <summary>
        /// Matches by league id and league position, not by Id, so a row is current when it holds
        /// the same slot as the player's own entity. With no own entity, no row is current.
        /// </summary>
        private bool IsCurrentEntity(LeagueEntity source, LeagueEntity current)
        {
            if (current == null) return false;

            return source.LeagueId == current.LeagueId && source.LeaguePosition == current.LeaguePosition;
        }

        private string GetCorporationTag(PublicCorporationInfo corporationInfo)
        {
            // With tag ABC this yields [[i][/i]ABC].
            return string.Format("[[i][/i]{0}]", corporationInfo.Tag);
        }
    }
}
