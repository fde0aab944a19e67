/*
 * Adapts daily-event ranking entries to IRatingListItemData for the rating list widget, with one
 * class for corporation rows and one for player rows. Setup copies the rank, rank offset, points
 * and id from the server entry and marks the row that matches the given id of the viewer. Click
 * methods publish the item itself through EventTrigger instances that listeners subscribe to. Both
 * classes are poolable, and Deactivate drops click subscribers between uses.
 */
namespace UI.NWidgets.V2.WidgetRatingListItemData {
    using System.Collections.Generic;
    using QUATELOR.Common.Pools;
    using NScreens.LeagueScreen.Model;
    using NScreens.LeagueScreen.Widgets;
    using SA.Common;
    using SA.Shared.Logic;
    using SA.Shared.Logic.SharedLogic.Transferable;
    using SA.Shared.Logic.Storable.Corporations;
    using UnityEngine;
    using EventInfo = SA.Shared.Logic.SharedLogic.Transferable.DailyEventUser;
    using EventCorpInfo = SA.Shared.Logic.SharedLogic.Transferable.DailyEventCorporation;

    public class EventCorpRatingListItemData : IRatingListItemData, IDataPoolable {
        public EventTrigger<IRatingListItemData> OnClicked => _onClicked;
        public EventTrigger<IRatingListItemData, Transform> OnIconClicked => _onIconClicked;
        public EventTrigger<IRatingListItemData, Transform> OnInfoClicked => _onInfoClicked;
        public bool IsCorporation => true;
        public int Id { get; private set; }
        public IPublicCorporationInfo CorporationInfo { get; private set; }
        public bool IsTop3 { get; private set; }
        public int Rating { get; private set; }
        public int RatingChange { get; private set; }
        public long Points { get; private set; }
        public bool IsCurrentEntity { get; private set; }
        /// <summary>
        /// RankPosition is zero-based, so Rating 0 is shown as "1.".
        /// </summary>
        public string RatingText => $"{Rating + 1}.";
        /// <summary>
        /// Looks up a per-rank color and falls back to LeagueSettings.DefaultRatingColor for ranks
        /// that have none.
        /// </summary>
        public Color RatingTextColor => LeagueSettings.Colors.RatingText.GetValueOrDefault(Rating, LeagueSettings.DefaultRatingColor);
        public string InfoTextBottom => _ratingInfo.Info.Name;
        public string InfoTextTop => _ratingInfo.Info.Tag;
        public Color InfoTextColorBottom => Color.white;
        public Color InfoTextColorTop => Color.white;
        /// <summary>
        /// Corporation rows always report long points, so the widget uses the wider right separator
        /// position.
        /// </summary>
        public bool HasLongPointsValue => true;
        /// <summary>
        /// Only the viewer's own corporation row is clickable.
        /// </summary>
        public bool IsClickable => IsCurrentEntity;

        private EventCorpInfo _ratingInfo;

        private EventTrigger<IRatingListItemData> _onClicked = new EventTrigger<IRatingListItemData>();
        private EventTrigger<IRatingListItemData, Transform> _onIconClicked = new EventTrigger<IRatingListItemData, Transform>();
        private EventTrigger<IRatingListItemData, Transform> _onInfoClicked = new EventTrigger<IRatingListItemData, Transform>();

        /// <summary>
        /// Pass the viewer's corporation id as myId; it is compared with CorporationId to mark the
        /// row as the current entity.
        /// </summary>
        public void Setup(EventCorpInfo ratingInfo, int myId) {
            Id = ratingInfo.CorporationId;
            CorporationInfo = ratingInfo.Info;

            this._ratingInfo = ratingInfo;
            Rating = ratingInfo.RankPosition;
            // With a zero-based rank, positions 0, 1 and 2 count as top 3.
            IsTop3 = Rating <= 2;

            RatingChange = ratingInfo.Offset;
            Points = ratingInfo.Points;
            IsCurrentEntity = ratingInfo.CorporationId == myId;
        }

        public void Clicked() {
            OnClicked.Publish(this);
        }

        public void IconClicked(Transform marker) {
            OnIconClicked.Publish(this, marker);
        }

        public void InfoClicked(Transform marker) {
            OnInfoClicked.Publish(this, marker);
        }

        /// <summary>
        /// Corporation icons are built from the flag in the corporation info.
        /// </summary>
        public void SetupIcon(LeagueEntityIconWidget iconWidget) {
            iconWidget.Setup(_ratingInfo.Info.Flag);
        }

        /// <summary>
        /// Only OnClicked subscribers are cleared; the icon and info triggers keep theirs.
        /// </summary>
        public void Deactivate() {
            OnClicked.Clear();
        }
    }

    public class EventUserRatingListItemData : IRatingListItemData, IDataPoolable {
        public EventTrigger<IRatingListItemData> OnClicked => _onClicked;
        public EventTrigger<IRatingListItemData, Transform> OnIconClicked => _onIconClicked;
        public EventTrigger<IRatingListItemData, Transform> OnInfoClicked => _onInfoClicked;
        public bool IsCorporation => false;
        public int Id { get; private set; }
        public IPublicCorporationInfo CorporationInfo { get; private set; }
        public bool IsTop3 { get; private set; }
        public int Rating { get; private set; }
        public int RatingChange { get; private set; }
        public long Points { get; private set; }
        public bool IsCurrentEntity { get; private set; }
        public string RatingText => $"{Rating + 1}.";
        public Color RatingTextColor => LeagueSettings.Colors.RatingText.GetValueOrDefault(Rating, LeagueSettings.DefaultRatingColor);
        public string InfoTextBottom => _ratingInfo?.Name;
        /// <summary>
        /// Shows the player's corporation tag, or an empty string when there is none, which makes
        /// the widget hide the top info label.
        /// </summary>
        public string InfoTextTop => _ratingInfo != null && _ratingInfo.Corporation != null ? _ratingInfo.Corporation.Tag : string.Empty;
        public Color InfoTextColorBottom => Color.white;
        public Color InfoTextColorTop => Color.white;
        /// <summary>
        /// Player rows use the default separator position and are never clickable, so the widget
        /// hides the clickable element.
        /// </summary>
        public bool HasLongPointsValue => false;
        public bool IsClickable => false;

        private EventInfo _ratingInfo;
        private string _leagueLevel;

        private EventTrigger<IRatingListItemData> _onClicked = new EventTrigger<IRatingListItemData>();
        private EventTrigger<IRatingListItemData, Transform> _onIconClicked = new EventTrigger<IRatingListItemData, Transform>();
        private EventTrigger<IRatingListItemData, Transform> _onInfoClicked = new EventTrigger<IRatingListItemData, Transform>();

        /// <summary>
        /// Pass the viewer's user id as myId. The leagueLevel parameter is not read; the level
        /// comes from the entry's LeagueId.
        /// </summary>
        public void Setup(EventInfo ratingInfo, int myId, string leagueLevel) {
            Id = ratingInfo.UserId;
            CorporationInfo = ratingInfo.Corporation;

            _ratingInfo = ratingInfo;
            if (_ratingInfo == null) {
                Debug.LogError("Error! Null data provided!");
                Rating = -1;
            } else {
                Rating = ratingInfo.RankPosition;
            }

            IsTop3 = Rating <= 2;
            RatingChange = ratingInfo.Offset;
            Points = ratingInfo.Points;
            IsCurrentEntity = ratingInfo.UserId == myId;
            // The league level is converted to a string once here, so SetupIcon can reuse it on
            // every Refresh.
            _leagueLevel = LeagueSettings.LeagueIdToLevel(ratingInfo.LeagueId).ToString();
        }

        public void Clicked() {
            OnClicked.Publish(this);
        }

        public void IconClicked(Transform marker) {
            OnIconClicked.Publish(this, marker);
        }

        public void InfoClicked(Transform marker) {
            OnInfoClicked.Publish(this, marker);
        }

        public void SetupIcon(LeagueEntityIconWidget iconWidget) {
            // Player icons combine the avatar URL with the league level computed in Setup.
            iconWidget.Setup(_ratingInfo.AvatarUrl, _leagueLevel);
        }

        public void Deactivate() {
            OnClicked.Clear();
        }
    }
}
