/*
 * Shows a milestone-reached notification. Show fills the title labels, the league chest icon and
 * the owner view state from the popup parameters, then turns on the blur background and sets the
 * animator's IsVisible flag. The animator calls back OnStateShown, which starts the chest tween,
 * and OnStateHidden, which runs HideCoroutine. HideCoroutine waits out the blur and the tween,
 * marks the subsystem free and raises the hidden event. HideImmediately and skip clicks only
 * change animator flags or speed, so all cleanup waits until the hidden state is reached.
 */
namespace QUATELOR.Popups
{
    using System.Collections;
    using Common.NAnimation;
    using Common.NAnimation.AnimationStateControllers;
    using Common.NAnimation.Animated;
    using Core.Utilities;
    using Core.Utilities.Extensions;
    using Localization;
    using SA.Shared.Logic.Storable.Planet;
    using UI.Helpers;
    using UI.NPopups;
    using UI.NScreens;
    using UI.NScreens.LeagueRewardSubScreen.Model;
    using UI.NScreens.LeagueScreen.Model;
    using UI.NStandalones;
    using UnityEngine;
    using VSM.Scripts;
    using SA.Shared.Logic.Modules.UserLogic.Items;
    using DG.Tweening;
    using QUATELOR.StaticHelpers;
    using QUATELOR.Widgets.Tables;

    public class UIPopupSubSystemMilestoneReachedNotifications : UISkippablePopupSubSystem<EventMilestoneReachedPopupParams>, IAnimatorStateControllerHiddenListener, IAnimatorStateControllerShownListener
    {
        [SerializeField] private Animator _animator;

        [SerializeField] private Color _bgColor;

        [SerializeField] private UILabel[] _notificationTitle;
        [SerializeField] private UILabel _eventTitle;
        [SerializeField] private NWidgetItemIconWithCount _chestIcon;
        [SerializeField] private ItemIconWidget _chestIconWidget;
        [SerializeField] private UILabel _chestAcquiredLabel;

        [SerializeField] private ViewStateControllerEventTypeAndTitle _titleView;
        [SerializeField] private NTableWrapper _eventTitleWrapper;
        
        [SerializeField] private Transform _chestTransform;
        private AnimatedAlpha _chestAlpha;
        /// <summary>
        /// Fetched from _chestTransform on first access and kept, so GetComponent runs once per
        /// instance.
        /// </summary>
        private AnimatedAlpha ChestAlpha => this._chestAlpha ?? (this._chestAlpha = this._chestTransform.GetComponent<AnimatedAlpha>());
        
        /// <summary>
        /// Tween returned by MoveTo in OnStateShown; HideCoroutine waits for it to stop playing
        /// before the popup counts as hidden, then drops it.
        /// </summary>
        private Sequence _chestAnimationSequence;

        private const float AnimatorSpeedDefault = 1f;
        /// <summary>
        /// Used while skipping through the show animation; Show puts the speed back to
        /// AnimatorSpeedDefault so a skip never carries over to the next display.
        /// </summary>
        private const float AnimatorSpeedSpedUp = 3f;

        public override bool IsFree { get; protected set; }

        public override float MaxTimeShown => 30f;

        private BlurBGStandaloneWidget BlurWidget => this.PopupSystem.BlurBgWidget;

        public override UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes =>
            new[] {UIPopupSystem.PopupNotificationType.EventMilestoneReached};

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            _animator.speed = AnimatorSpeedDefault;

            var param = (EventMilestoneReachedPopupParams)popupParams;

            var eventParams = param.EventParams;
            var milestone = param.Milestone;
            // Index is zero-based, so index 0 appears as milestone 1 in the formatted title.
            var milestoneIndex = milestone.Index + 1;

            foreach (UILabel label in _notificationTitle)
            {
                label.text = string.Format(NLocaleSystem.GetString("events_milestonereached"), milestoneIndex);
            }

            _eventTitle.text = CommonUIHelpers.GetEventTitle(eventParams.Type);

            SA.Shared.Logic.Parameters.LeaguesParams leaguesParams = SA.Shared.Logic.Parameters.LeaguesParams.Instance;

            // LeagueId 0 means no league: leagueParam stays null, which below gives an empty
            // reward list, the Blue league name for the chest and the None owner state. Otherwise
            // the Corporate flag picks the corporation or the user league table.
            SA.Shared.Logic.Parameters.LeagueParam leagueParam =
                param.LeagueId == 0
                    ? null
                    : eventParams.Corporate
                        ? leaguesParams.GetCorporationLeagueParams(param.LeagueId)
                        : leaguesParams.GetUserLeagueParams(param.LeagueId);

            _chestIcon.SetupChest(leagueParam, 1.ToString());
            ItemInfo[] rewards = leagueParam?.Reward ?? new ItemInfo[0];

            var level = leagueParam?.LeagueName ?? LeagueLevel.Blue.ToString();
            var isCorporate = eventParams?.Corporate ?? false;

            LeagueRewardInfo leagueRewardInfo = new LeagueItemRewardInfo(new CustomChestItem
                                                                         {
                                                                             League = level,
                                                                             IsCorporate = isCorporate,
                                                                             Count = 1,
                                                                             Items = rewards
                                                                         });

            _chestIconWidget.Setup(leagueRewardInfo, false, false);
            _chestIconWidget.HideLabels();

            // The key ends with the level mapped from LeagueId, so every league level needs its
            // own events_chestacquired_ string.
            _chestAcquiredLabel.text = NLocaleSystem.GetString(
                $"events_chestacquired_{LeagueSettings.LeagueIdToLevel(param.LeagueId).ToString()}");

            // The state group comes from the VSM manager enum and the state name from the owner
            // value, chosen by the same LeagueId and Corporate rule as the league lookup above.
            string type = VSM_NotificationCustomEventPointsReceived.Managers.EventTypeAndTitle_EventOwner.ToString();
            var owner = param.LeagueId == 0
                            ? VSM_NotificationCustomEventPointsReceived.EventTypeAndTitle_EventOwner.None
                            : eventParams.Corporate
                                ? VSM_NotificationCustomEventPointsReceived.EventTypeAndTitle_EventOwner.Corporate
                                : VSM_NotificationCustomEventPointsReceived.EventTypeAndTitle_EventOwner.Personal;
            _titleView.SwitchIntoState(type, owner.ToString());
            
            _eventTitleWrapper.RefreshWithTable();
            // Resets the chest's position and opacity before each display, because the previous
            // display's tween may have changed them.
            _chestTransform.localPosition = Vector3.zero;
            ChestAlpha.Alpha = 1;
            gameObject.SetActive(true);

            IsFree = false;

            base.Show(popupParams, popupCount);

            BlurWidget.Show(new BlurBgStandaloneWidgetParams(false, _bgColor));

            _animator.SetBool("IsVisible", true);
        }

        public override void HideImmediately()
        {
            // Instantly stays set until HideCoroutine clears it, after the hidden state has been
            // reached.
            _animator.SetBool("IsVisible", false);
            _animator.SetBool("Instantly", true);
        }

        public void OnStateHidden()
        {
            // Ignores the hidden-state callback unless a hide was requested by clearing IsVisible;
            // otherwise the popup would be freed while it is meant to be showing.
            if (_animator.GetBool("IsVisible"))
            {
                return;
            }

            StartCoroutine(this.HideCoroutine());
        }

        public override void Anchor(Transform anchorTarget)
        {
            var widget = GetComponent<UIWidget>();
            // Stretches the widget over the whole anchor target with no pixel offset on any side.
            widget.leftAnchor.Set(anchorTarget, 0, 0);
            widget.rightAnchor.Set(anchorTarget, 1, 0);
            widget.topAnchor.Set(anchorTarget, 0, 0);
            widget.bottomAnchor.Set(anchorTarget, 1, 0);
        }

        protected override void OnSkipToLastFrame()
        {
            SimpleAnimatorState state = _animator.GetCurrentAnimatorState();
            // Only the show animation is sped up; in any other state the first skip click changes
            // nothing here.
            if (state == SimpleAnimatorState.Show)
            {
                _animator.speed = AnimatorSpeedSpedUp;
            }
        }

        private IEnumerator HideCoroutine()
        {
            // Waits frame by frame, first until the blur stops playing and then until the chest
            // tween stops, then three more frames before Instantly is cleared.
            if (BlurWidget != null)
            {
                BlurWidget.Hide();
                while(BlurWidget.IsPlaying) yield return 0;
            }
            
            if (_chestAnimationSequence != null)
            {
                while (_chestAnimationSequence.IsPlaying())
                {
                    yield return 0;
                }
            }

            _chestAnimationSequence = null;
            
            yield return 0;
            yield return 0;
            yield return 0;

            _animator.SetBool("Instantly", false);

            // IsFree is set before TriggerHiddenEvent, so listeners of the hidden event already
            // see the subsystem as available.
            IsFree = true;

            TriggerHiddenEvent();
        }

        public void OnStateShown()
        {
            // Called by the animator once the shown state is reached; the sequence is kept so
            // HideCoroutine can wait on it.
            _chestAnimationSequence = _chestTransform.MoveTo();
        }
    }
}
