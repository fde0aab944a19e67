/*
 * Shows one corporation member's activity progress in a tooltip. Init stores the member, fills the
 * localized labels and calls SetProgress. SetProgress sizes the active bar against the efficiency
 * needed for the next tier and prints "current/next" in two colors. Awake caches the bar's full
 * width and the tooltip sprite, then repeats SetProgress if Init ran first, because until Awake
 * has run the cached width is still zero.
 */
using System;
using System.Collections.Generic;
using QUATELOR.Common.Helpers.BBCode;
using static QUATELOR.Common.Helpers.NFormatHelperEnums;
using QUATELOR.Localization;
using SA.Common;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;
using UI.Helpers;
using UI.NScreens.NCorporationMainScreen.ViewModel;
using UnityEngine;

namespace UI.NScreens.NCorporationMembersScreen
{
    public sealed class CorporationMemberTooltip : MonoBehaviour
    {
        #region Objects

        [SerializeField]
        private UILabel LevelLabel;
        [SerializeField]
        private UILabel ProgressLabel;
        [SerializeField]
        private UILabel TextLabel;

        [SerializeField]
        private UISprite ProgressSpriteActive;
        [SerializeField]
        private UISprite ProgressSpriteBack;

        #endregion

        #region Variables

        private int _progressWidth;
        private CorporationMemberFullViewModel _member;
        private UISprite _toolTipSprite;

        #endregion
        /// <summary>
        /// Tag applied to the current efficiency part of the progress label; the next field styles
        /// the tier limit.
        /// </summary>
        private IBBCodeTag[] _currentValueStyle = { new BBCodeColorTag("2ED378FF") };
        private IBBCodeTag[] _maxValueStyle = { new BBCodeColorTag("99D1EE4C") };
        private void Awake()
        {
            _progressWidth = ProgressSpriteBack.width;
            _toolTipSprite = GetComponent<UISprite>();
            // When Awake runs before Init, _member is still unset, so Init sets the progress instead.
            if (_member != null)
            {
                SetProgress();
            }
        }

        public void Init(CorporationMemberFullViewModel member)
        {
            _member = member;
            SetProgress();
            LevelLabel.text = NLocaleSystem.GetString("corporationmembers_activity");
            TextLabel.text = NLocaleSystem.GetString("corporationmembers_tooltip_text");
        }

        public float Height
        {
            get
            {
                if (_toolTipSprite == null)
                {
                    _toolTipSprite = GetComponent<UISprite>();
                }
                return _toolTipSprite.height;
            }
        }

        private void SetProgress()
        {
            // Looks up the threshold of the next tier (EfficiencyTier + 1); a missing tier yields
            // 0.
            var currentTireEfficiency = GameParams.Instance.CorporationMembersTiers.GetValueOrDefault(_member.Info.EfficiencyTier + 1, 0);
            var efficiency = _member.Info.Efficiency;

            // A zero threshold gives 0 percent instead of dividing by zero. Example: efficiency
            // 150 against a threshold of 600 gives 25 percent.
            var percent = currentTireEfficiency == 0 ? 0 : (double)(efficiency * 100) / currentTireEfficiency;

            // Continuing the example with a full width of 200, the active bar gets 50 pixels.
            var progressWidthCurrentValue = (int)(percent / 100 * _progressWidth);
            var currentTireString = CommonUIHelpers.ReductValue(currentTireEfficiency, false);

            // Admirals and members already at the last tier have no next limit, so the label shows
            // infinity and the oversized width is clamped below to the full bar.
            if (_member.Info.Rank == CorporationRank.Admiral || _member.Info.EfficiencyTier ==
                GameParams.Instance.CorporationMembersTiers.Count)
            {
                currentTireString = "∞";
                progressWidthCurrentValue = int.MaxValue;
            }

            // The active bar is hidden entirely when the member has no efficiency.
            ProgressSpriteActive.gameObject.SetActive(!(efficiency == 0));
            // Clamps overshoot, such as efficiency above the threshold, to the background bar's
            // width.
            ProgressSpriteActive.width = progressWidthCurrentValue > _progressWidth ? _progressWidth : progressWidthCurrentValue;
            ProgressLabel.text = BBCodeTagHelper.ApplyStyleToText(String.Format("{0}/", CommonUIHelpers.ReductValue(_member.Info.Efficiency, false)), _currentValueStyle) + BBCodeTagHelper.ApplyStyleToText(currentTireString, _maxValueStyle);
        }
    }
}
