/*
 * Shows an event's rewards as a milestone section and a ranking section, each made of a header and
 * pooled reward views inside a foldable scroll view. Activation only sets header texts, colours
 * and button labels, while the reward views themselves are built in OnShowStarting, which this
 * view receives as the scroll view component master. That step takes per-reward params from the
 * view model, takes views from the pools, activates them and passes all their follow widgets, in
 * display order, to the fold controller. It then scrolls to the milestone in progress or, once
 * every milestone is complete, to the player's ranking tier. Used views go back to their pools on
 * the next activation, on instant deactivation, or when a hide finishes while the view is
 * inactive.
 */
using Assets.Scripts.QUATELOR.Common.ViewComponents;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.Pools;
using QUATELOR.Localization;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities.Extensions;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueScreen.Widgets;
using UI.NSubScreens.EventRulesSubScreen;
using UnityEngine;
using QUATELOR;

namespace UI.NScreens.EventsScreen
{

    public class EventRewardsView : ViewBase<EventRewardsViewModel, EventRewardsViewParams>, IScrollViewMultipleShowHideViewComponentMaster
    {
        /// <summary>
        /// Published at the end of every OnHideFinished, whether or not the views were released.
        /// </summary>
        public EventTrigger OnHidden = new EventTrigger();
        /// <summary>
        /// Relays the top players or corporations button click to whoever listens.
        /// </summary>
        public EventTrigger OnChangeToRatingsButtonClicked = new EventTrigger();

        [SerializeField]
        private FoldableContentScrollviewController _foldController;

        [SerializeField]
        private Transform _poolParent;

        [SerializeField]
        private EventRewardsMilestoneRewardView _rewardMilestoneViewPrefab;
        [SerializeField]
        private EventRewardsRankRewardView _rewardRankViewPrefab;
        [SerializeField]
        private EventRewardsRewardBlockView _rewardBlockViewPrefab;

        [SerializeField]
        private LeagueRewardItem _itemWidgetPrefab;

        [SerializeField]
        private EventsRewardsParticipationWarningWidget _headerParticipationWarning;
        [SerializeField]
        private SizePositionAnimatedFollowWidgetComponent _headerMilestoneRewardsFollowWidgets;
        [SerializeField]
        private SizePositionAnimatedFollowWidgetComponent _headerRankRewardsFollowWidgets;

        [SerializeField]
        private UILabel _eventMilestoneRewardHeader;
        [SerializeField]
        private UILabel _eventMilestoneRewardShadowHeader;

        [SerializeField]
        private UILabel _eventRankRewardHeader;
        [SerializeField]
        private UILabel _eventRankRewardShadowHeader;

        [SerializeField]
        private UISprite[] _rewardHeaderHighlights;

        [SerializeField]
        private UIButton _eventRulesButton;
        [SerializeField]
        private UILabel _eventRulesButtonLabel;

        [SerializeField]
        private GameObject _eventTopButtonGameObject;
        [SerializeField]
        private UIButton _eventTopButton;
        [SerializeField]
        private UILabel _eventTopButtonLabel;

        [SerializeField]
        private LeagueEntityIconWidget _iconWidget;

        [SerializeField]
        private NScrollView _scrollView;
        
        #region Views pools
        private ViewPool<EventRewardsMilestoneRewardView> _rewardMilestoneViewsPool = new ViewPool<EventRewardsMilestoneRewardView>();
        private ViewPool<EventRewardsRankRewardView> _rewardRankViewsPool = new ViewPool<EventRewardsRankRewardView>();
        /// <summary>
        /// The block view pool and the item widget pool are not used directly here. They are handed
        /// down through the milestone and rank view params so that all child views share them.
        /// </summary>
        private ViewPool<EventRewardsRewardBlockView> _rewardBlockViewsPool = new ViewPool<EventRewardsRewardBlockView>();

        private WidgetPool<LeagueRewardItem> _itemWidgetsPool = new WidgetPool<LeagueRewardItem>();
        #endregion

        #region Used views
        /// <summary>
        /// Records the views taken from the pools so that ReleaseUsedViews can return them.
        /// </summary>
        private List<EventRewardsMilestoneRewardView> _milestoneRewardsViews = new List<EventRewardsMilestoneRewardView>();
        private List<EventRewardsRankRewardView> _rankRewardsViews = new List<EventRewardsRankRewardView>();
        #endregion

        #region Init & deinit
        protected override void OnInitialized()
        {
            _rewardMilestoneViewsPool.Initialize(_rewardMilestoneViewPrefab);
            _rewardRankViewsPool.Initialize(_rewardRankViewPrefab);
            _rewardBlockViewsPool.Initialize(_rewardBlockViewPrefab);

            // Gives the item pool _poolParent, which is also where the icon widget is moved back
            // to once a hide finishes.
            _itemWidgetsPool.Initialize(_itemWidgetPrefab, _poolParent);
        }

        protected override void OnDeinitialized()
        {
            _rewardMilestoneViewsPool.Deinitialize();
            _rewardRankViewsPool.Deinitialize();
            _rewardBlockViewsPool.Deinitialize();

            _itemWidgetsPool.Deinitialize();
        }
        #endregion

        #region Activation
        protected override void OnActivated(bool instantly)
        {
            // Tears down whatever an earlier show left behind; the new reward views are only built
            // later in OnShowStarting.
            _foldController.Deactivate();
            ReleaseUsedViews();

            // The top players or corporations button appears only while the event is current.
            _eventTopButtonGameObject.SetActive(ViewModel.IsCurrent);

            string adjective = CommonUIHelpers.GetAdjective(ViewModel.LeagueParams);
            // An empty adjective switches the milestone header to its starting text and makes the
            // header highlights fully transparent.
            bool hasAdjective = !string.IsNullOrEmpty(adjective);
            _eventMilestoneRewardShadowHeader.text = adjective;
            _eventRankRewardShadowHeader.text = adjective;

            Color color = ViewModel.LeagueColors.Text;
            string hexColor = QUATELOR.Common.Helpers.NConstants.NColoursHelper.ColorToHex(color);
            // The localized template receives the hex text colour and the adjective as its format
            // arguments.
            string milestoneHeader = hasAdjective ? string.Format(NLocaleSystem.GetString("events_rewardheader_milestone"), hexColor, adjective) : NLocaleSystem.GetString("events_rewardheader_milestone_starting");
            _eventMilestoneRewardHeader.text = milestoneHeader.Trim();

            foreach (UISprite highlight in _rewardHeaderHighlights)
            {
                Color highlightColor = ViewModel.LeagueColors.Lights;
                // Each highlight takes the league's light colour at 0.55 alpha when there is an
                // adjective, and 0 otherwise.
                highlightColor.a = hasAdjective ? 0.55f : 0f;
                highlight.color = highlightColor;
            }

            // Unlike the milestone header, the rank header is always formatted, even when the
            // adjective is empty.
            _eventRankRewardHeader.text = string.Format(NLocaleSystem.GetString("events_rewardheader_rank"), hexColor, adjective);

            string topButtonKey = ViewModel.IsCorporate ? @"leaguescreen_top_corporations" : @"leaguescreen_top_players";
            _eventTopButtonLabel.text = NLocaleSystem.GetString(topButtonKey).ToUpper();

            SA.Shared.Logic.Parameters.EventParams eventParams = ViewParams.EventModelSource.Params;
            SA.Shared.Logic.Parameters.EventType eventType = eventParams.Type;
            // Builds a key from the event type's name, so a type named X gives
            // events_X_howtopoints, and falls back to the generic rules key when no such string
            // exists.
            string eventHelpButtonKey = $"events_{eventType}_howtopoints";
            eventHelpButtonKey = NLocaleSystem.HasString(eventHelpButtonKey) ? eventHelpButtonKey : @"events_rulesinfo";
            _eventRulesButtonLabel.text = NLocaleSystem.GetString(eventHelpButtonKey).ToUpper();

        }

        protected override void OnDeactivated(bool instantly)
        {
            // After a non-instant deactivation the views stay in place so they can animate out,
            // and OnHideFinished releases them once it finds the view inactive.
            if (instantly)
            {
                ReleaseUsedViews();
                _foldController.Deactivate();
            }
        }

        /// <summary>
        /// Returns only milestone and rank views to their pools. Clearing both lists afterwards
        /// makes a second call do nothing.
        /// </summary>
        private void ReleaseUsedViews()
        {
            foreach (EventRewardsRankRewardView eventRewardsRankRewardView in _rankRewardsViews)
            {
                _rewardRankViewsPool.ReleaseView(eventRewardsRankRewardView);
            }

            _rankRewardsViews.Clear();

            foreach (EventRewardsMilestoneRewardView eventRewardsMilestoneRewardView in _milestoneRewardsViews)
            {
                _rewardMilestoneViewsPool.ReleaseView(eventRewardsMilestoneRewardView);
            }

            _milestoneRewardsViews.Clear();
        }
        #endregion

        #region View component master implementation
        public void OnShowStarting()
        {
            if (ViewModel.IsCorporate)
            {
                // Corporate events show the corporation flag in the shared icon widget, and
                // personal events show the user.
                _iconWidget.Setup(ViewModel.CorporationFlag);
            }
            else
            {
                _iconWidget.Setup(ViewModel.User);
            }

            int headersCount = 0;
            // A null or empty array counts as no section. Each present section adds one header to
            // the capacity, so the list is sized for the headers plus all rewards.
            bool hasMilestoneRewards = ViewModel.MilestoneRewards != null && ViewModel.MilestoneRewards.Length > 0;
            int milestoneRewardsCount = hasMilestoneRewards ? ViewModel.MilestoneRewards.Length : 0;
            if (hasMilestoneRewards) ++headersCount;
            
            bool hasRankingRewards = ViewModel.RankingRewards != null && ViewModel.RankingRewards.Length > 0;
            int rankingRewardsCount = hasRankingRewards ? ViewModel.RankingRewards.Length : 0;
            if (hasRankingRewards) ++headersCount;

            List<SizePositionAnimatedFollowWidgetComponent> viewsToShow = new List<SizePositionAnimatedFollowWidgetComponent>(headersCount + milestoneRewardsCount + rankingRewardsCount);
            // A current event never shows a warning. Otherwise a corporate event with the player
            // outside a corporation warns NotInCorporation, then having no league warns
            // NotInLeague, and any other case shows none.
            EventsRewardsParticipationWarningWidget.Message warningMessage = ViewModel.IsCurrent ? EventsRewardsParticipationWarningWidget.Message.None : (ViewModel.IsCorporate && !ViewModel.IsInCoporation) ? EventsRewardsParticipationWarningWidget.Message.NotInCorporation : !ViewModel.HasLeague ? EventsRewardsParticipationWarningWidget.Message.NotInLeague : EventsRewardsParticipationWarningWidget.Message.None;

            if (warningMessage != EventsRewardsParticipationWarningWidget.Message.None)
            {
                // The warning, when present, goes first in the display order.
                viewsToShow.Add(_headerParticipationWarning.FollowWidget);
            }
            // Setup runs even with Message.None, so the widget always reflects the current case.
            _headerParticipationWarning.Setup(warningMessage);

            _headerMilestoneRewardsFollowWidgets.gameObject.SetActive(hasMilestoneRewards);
            if (hasMilestoneRewards)
            {
                viewsToShow.Add(_headerMilestoneRewardsFollowWidgets);
                // Each milestone's params are built with the one before it, and the first
                // milestone gets null.
                SA.Shared.Logic.Parameters.EventMilestone prevMilestone = null;
                for (int index = 0; index < milestoneRewardsCount; index++)
                {
                    SA.Shared.Logic.Parameters.EventMilestone milestone = ViewModel.MilestoneRewards[index];
                    EventRewardsMilestoneRewardViewParams milestoneRewardViewParams = ViewModel.GetMilestoneRewardViewParams(index, milestone, prevMilestone, _itemWidgetsPool, _rewardBlockViewsPool, _foldController.ScrollView);

                    // The order of adds to viewsToShow becomes the display order: warning,
                    // milestone header, milestones, rank header, then ranking tiers.
                    EventRewardsMilestoneRewardView milestoneRewardView = _rewardMilestoneViewsPool.GetView(transform);
                    _milestoneRewardsViews.Add(milestoneRewardView);
                    viewsToShow.Add(milestoneRewardView.FollowWidget);
                    milestoneRewardView.Activate(milestoneRewardViewParams);
                    prevMilestone = milestone;
                }
            }

            _headerRankRewardsFollowWidgets.gameObject.SetActive(hasRankingRewards);
            if (hasRankingRewards)
            {
                viewsToShow.Add(_headerRankRewardsFollowWidgets);
                for (int index = 0; index < rankingRewardsCount; index++)
                {
                    SA.Shared.Logic.Parameters.EventReward rankingReward = ViewModel.RankingRewards[index];
                    EventRewardsRankRewardViewParams rankRewardViewParams = ViewModel.GetRankRewardViewParams(rankingReward, _itemWidgetsPool, _rewardBlockViewsPool, _iconWidget, _foldController.ScrollView);

                    EventRewardsRankRewardView rankRewardView = _rewardRankViewsPool.GetView(transform);
                    _rankRewardsViews.Add(rankRewardView);
                    viewsToShow.Add(rankRewardView.FollowWidget);
                    rankRewardView.Activate(rankRewardViewParams);
                }
            }

            // All follow widgets are handed over at once, only after every child view has been
            // activated.
            _foldController.Activate(viewsToShow.ToArray());

            ShowViewByProgress();
        }

        protected override void Subscribe()
        {
            // AddIfNotPresent keeps a repeated Subscribe from attaching the same handler twice,
            // and RemoveIfPresent lets Unsubscribe run when nothing is attached.
            _eventTopButton.onClick.AddIfNotPresent(ChangeToRatingsButtonClicked);
            _eventRulesButton.onClick.AddIfNotPresent(RulesButtonClicked);
        }

        protected override void Unsubscribe()
        {
            _eventTopButton.onClick.RemoveIfPresent(ChangeToRatingsButtonClicked);
            _eventRulesButton.onClick.RemoveIfPresent(RulesButtonClicked);
        }

        private void RulesButtonClicked()
        {
            QUATELORSystem.Instance.ShowScreen(ScreenType.EventRules, new EventRulesSubScreenViewParams(ViewParams.EventModelSource));
        }

        private void ChangeToRatingsButtonClicked()
        {
            OnChangeToRatingsButtonClicked.Publish();
        }

        public void OnShowFinished()
        {
        }

        public void OnHideFinished()
        {
            // Cleans up only when the hide has finished after a deactivation. The shared icon
            // widget is moved back under the pool parent with its anchor cleared, and the fold
            // controller and views are released.
            if (!IsActive)
            {
                UIWidget iconWidget = _iconWidget.Widget;
                iconWidget.cachedTransform.SetParent(_poolParent);
                iconWidget.SetAnchor((Transform)null);
                _foldController.Deactivate();
                ReleaseUsedViews();
            }

            OnHidden.Publish();
        }

        public void OnSetScrollViewPosition()
        {
        }
        #endregion

        #region Position
        private void ShowViewByProgress()
        {
            // The first milestone in progress wins, and the ranking section is then not scrolled
            // to.
            EventRewardsMilestoneRewardView activeMilestone = _milestoneRewardsViews.FirstOrDefault(v => v.State == EventRewardsMilestoneRewardViewModel.State.InProgress);
            if (activeMilestone != null)
            {
                StartCoroutine(ShowActiveMilestone(activeMilestone));
                return;
            }
            
            // All returns true for an empty list, so an event with no milestones goes straight to
            // the player's ranking tier.
            bool areAllMilestonesCompleted = _milestoneRewardsViews.All(v => v.State == EventRewardsMilestoneRewardViewModel.State.Complete);
            if (areAllMilestonesCompleted)
            {
                StartCoroutine(ShowMyPlaceInRating());
            }
        }

        private IEnumerator ShowActiveMilestone(EventRewardsMilestoneRewardView activeMilestone)
        {
            // Waits one frame so the freshly activated views exist before unfolding, and another
            // frame after unfolding so the new size is in place before the scroll position is
            // worked out.
            yield return null;

            FoldWidgetComponent foldWidget = activeMilestone.GetComponent<FoldWidgetComponent>();
            foldWidget.SetFold(false);

            yield return null;

            UIWidget widget = foldWidget.GetComponent<UIWidget>();
            UIWidget header = _headerMilestoneRewardsFollowWidgets.GetComponent<UIWidget>();
            ScrollToHeaderIfFits(widget, header);
        }

        private IEnumerator ShowMyPlaceInRating()
        {
            yield return null;

            // If no tier contains the player's place, the first tier is unfolded instead, and with
            // no tiers at all the coroutine stops.
            EventRewardsRankRewardView myRankReward = _rankRewardsViews.FirstOrDefault(v => v.IsMyPlace);
            if (myRankReward == null)
            {
                if (_rankRewardsViews.Count > 0)
                {
                    myRankReward = _rankRewardsViews[0];
                }
                else
                {
                    // If there is no views then nothing to do
                    yield break;
                }
            }

            FoldWidgetComponent currentPlaceFoldWidget = myRankReward.GetComponent<FoldWidgetComponent>();
            currentPlaceFoldWidget.SetFold(false);

            yield return null;
            // Bounds are recalculated after the unfold so the scroll range includes the expanded
            // tier, and RestrictWithinBounds then pulls the content back inside if the scroll
            // overshoots.
            _scrollView.InvalidateBounds();

            UIWidget widget = myRankReward.GetComponent<UIWidget>();
            UIWidget header = _headerRankRewardsFollowWidgets.GetComponent<UIWidget>();
            ScrollToHeaderIfFits(widget, header);
            _scrollView.RestrictWithinBounds(true, false, true);
        }

        /// <summary>
        /// When the section header and the target view fit on screen together, it scrolls to the
        /// header so both are visible. Otherwise it scrolls to the view's top-left so at least its
        /// start is shown.
        /// </summary>
        private void ScrollToHeaderIfFits(UIWidget widget, UIWidget header)
        {
            if (widget == null || header == null)
            {
                return;
            }
            
            bool fitIntoView = ListHelper.CanFitIntoView(new List<UIWidget> { header, widget }, _scrollView);

            if (fitIntoView)
            {
                ListHelper.ScrollToWidgetTopLeft(header, _scrollView);
            }
            else
            {
                ListHelper.ScrollToWidgetTopLeft(widget, _scrollView);
            }
        }
        #endregion
    }
}
