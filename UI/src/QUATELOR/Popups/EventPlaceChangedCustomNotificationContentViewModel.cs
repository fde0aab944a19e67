/*
 * Exposes what the place-change notification content displays, taken from its
 * EventPlaceChangedPopupParams on activation. Most properties read the stored notice when
 * accessed, so OnActivated must run before any of them is read.
 */
namespace QUATELOR.Popups
{
    using Core.Utilities;
    using SA.Shared.Logic.Parameters;
    using SA.Shared.Logic.Storable.Corporations;
    using System.Collections.Generic;
    using Core;
    using Localization;
    using SA.Shared.Logic.Modules.UserLogic;
    using SA.Shared.Logic.Transferable;
    using SA.Shared.Logic.Transferable.Notices;
    using UI.Helpers;
    using UnityEngine;

    public class EventPlaceChangedCustomNotificationContentViewModel : CustomNotificationContentViewModel
    {
        public bool IsCorporate { get; private set; }

        public LeagueParam LeagueParams { get; private set; }
        public EventPlaceChangedPopupParams PopupParams { get; private set; }
        public bool HasNextParticipant => Notice.NextParticipant != null;
        public RankingEntity NextParticipant => Notice.NextParticipant;
        /// <summary>
        /// A null list from the notice becomes a new empty list on each read, so counts come out as
        /// 0.
        /// </summary>
        public List<RankingEntity> OvertakenParticipants => Notice.OvertakenParticipants ?? new List<RankingEntity>();
        /// <summary>
        /// Position is zero-based, so Position 2 shows as place 3. The number and the localized
        /// word are wrapped in separate colour tags and the whole string is upper-cased.
        /// </summary>
        public string Place => $"[a1cbff]{Notice.Position + 1}[-] [679ada]{NLocaleSystem.GetString("common_placerating")}[-]".ToUpper();
        public string EventTitle => CommonUIHelpers.GetEventTitle(PopupParams.EventParams.Type);
        public User User => GameClient.Instance.User;
        /// <summary>
        /// A league Id of 0 counts as not being in a league.
        /// </summary>
        public bool IsInLeague => LeagueParams != null && LeagueParams.Id != 0;

        private DailyEventPlaceChangedNotice Notice { get; set; }

        protected override void OnActivated()
        {
            // The params must be EventPlaceChangedPopupParams. Any other type yields null here,
            // and the next line then throws.
            PopupParams = ViewParams.CustomPopupParams as EventPlaceChangedPopupParams;
            Notice = PopupParams.Notice;
            IsCorporate = PopupParams.EventParams.Corporate;
            // League params come from the corporation table or the user table, keyed by the
            // notice's League.
            LeagueParams = IsCorporate ? LeaguesParams.Instance.GetCorporationLeagueParams(Notice.League)
                : LeaguesParams.Instance.GetUserLeagueParams(Notice.League);
        }
    }
}
