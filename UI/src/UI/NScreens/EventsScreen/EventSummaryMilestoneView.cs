/*
 * Shows how far the player is toward the next milestone of an event: a points "acquired /
 * required" label, a progress bar, an optional points icon, the goal text and the milestone level.
 * Values come from EventSummaryMilestoneViewModel. On activation they are set at once. Each
 * ranking-change notice from the view model redraws them with animation. The view model recomputes
 * its numbers before publishing that notice, so Refresh reads the updated values.
 */
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Labels;
using LabelWidget = QUATELOR.Widgets.Labels.LabelWidget;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.EventsScreen
{
    public class EventSummaryMilestoneView : ViewBase<EventSummaryMilestoneViewModel, EventSummaryMilestoneViewParams>
    {
        [SerializeField]
        private UISprite _pointsIcon;
        [SerializeField]
        private LabelWidget.NWidgetValueSlashValue _pointsLabelWidget;
        [SerializeField]
        private NProgressBar _progressBar;
        [SerializeField]
        private WidgetRomanNumbers _milestoneLevelWidget;
        [SerializeField]
        private NTable _milestoneLevelTable;
        [SerializeField]
        private UISprite _chestSprite;
        [SerializeField]
        private UILabel _goalLabel;
        [SerializeField]
        private NTableWrapper _pointsTableWrapper;

        protected override void OnInitialized()
        {
            // Starts the label at 0 / 0 with the default long-number format, so it shows numbers
            // before the first Refresh.
            _pointsLabelWidget.SetupLongValue(0, 0, ValueFormatHelper.GetFormatHandlerLong(QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.Default));
        }

        protected override void OnActivated(bool instantly)
        {
            // Passing true skips animation, so the screen opens already showing the current
            // values.
            Refresh(true);
        }

        protected override void OnDeactivated(bool instantly)
        {
        }

        protected override void Subscribe()
        {
            ViewModel.OnRankingChanged.Subscribe(RankingChanged);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnRankingChanged.Del(RankingChanged);
        }

        private void RankingChanged()
        {
            // Passing false animates the label and the bar from their old values to the new ones.
            Refresh(false);
        }

        private void Refresh(bool immediately)
        {
            _goalLabel.text = EventsHelper.GetSummaryMilestoneGoal(ViewModel.EventParams);

            // Only Power events have an icon; for any other type, icon stays null and the icon
            // object is hidden.
            string icon = null;
            switch (ViewModel.EventType)
            {
                case EventType.Power:
                {
                    icon = CommonUIHelpers.GetIconPower(CommonUIHelpers.SizeChart.XS);
                    break;
                }
            }

            var iconExists = icon != null;
            _pointsIcon.cachedGameObject.SetActive(iconExists);
            _pointsIcon.spriteName = icon;

            // The required value is set directly in both modes; only the acquired points and the
            // bar are animated.
            _pointsLabelWidget.SetSecondValue(ViewModel.PointsRequired);
            if (immediately)
            {
                _pointsLabelWidget.SetValue(ViewModel.PointsAcquired);
                _progressBar.SetValueTo(ViewModel.ProgressMade);
            }
            else
            {
                _pointsLabelWidget.AnimateValue(ViewModel.PointsAcquired);
                _progressBar.AnimateValueTo(ViewModel.ProgressMade);
            }

            // This runs after the label values change, so the table lays out around the new text.
            _pointsTableWrapper.RefreshWithTable();

            // MilestoneIndex is zero-based, so the level shown starts at 1; for example, index 2
            // is shown as level 3.
            _milestoneLevelWidget.Setup(ViewModel.MilestoneIndex + 1);
            _milestoneLevelTable.Reposition();
        }
    }
}
