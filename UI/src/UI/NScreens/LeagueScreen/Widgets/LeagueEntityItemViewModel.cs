/*
 * Exposes display values for one rating entry, mostly passed straight through from the bound
 * LeagueEntityInfo. Rating, rating change, power and the top-three flag are captured in
 * OnActivated, so they keep the values from the last activation.
 */
using System.Collections.Generic;
using QUATELOR.Common.BaseMVVM;
using SA.Common;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.LeagueScreen.Widgets
{
    public class LeagueEntityItemViewModel : ViewModelBase<ViewParams<LeagueEntityInfo>>
    {
        public bool IsCorporation => ViewParams.Value.IsCorporation;

        public bool IsTop3 { get; private set; }

        public int Rating { get; private set; }

        public int RatingChange { get; private set; }

        public long Power { get; private set; }

        public bool IsCurrentEntity => ViewParams.Value.IsCurrent;

        /// <summary>
        /// Rating is a zero-based position, so 0 shows as "1." and 9 as "10.".
        /// </summary>
        public string RatingText => (Rating + 1) + ".";

        public Color RatingTextColor => LeagueSettings.Colors.RatingText.GetValueOrDefault(Rating, LeagueSettings.DefaultRatingColor);

        public string UserName => ViewParams.Value.UserName;
        public string CorporationName => ViewParams.Value.CorporationName;

        public Color NameLabelColor => ViewParams.Value.NameColor;
        public Color CorporationLabelColor => ViewParams.Value.CorporationColor;

        protected override void OnActivated()
        {
            base.OnActivated();

            // Positions 0, 1 and 2 count as top three, matching the three keys of the RatingText
            // colour table.
            IsTop3 = ViewParams.Value.Rating <= 2;
            Rating = ViewParams.Value.Rating;
            RatingChange = ViewParams.Value.RatingChange;
            Power = ViewParams.Value.Power;
        }
    }
}
