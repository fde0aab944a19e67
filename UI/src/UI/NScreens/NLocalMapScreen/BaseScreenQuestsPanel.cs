/*
 * Drives a quest panel that slides in while a completed or normal quest exists and slides out
 * otherwise. Init rebuilds everything: it drops earlier subscriptions, subscribes to quest starts,
 * sorts, filters and groups the user's quests, picks a target and wait type, then calls SetState
 * to wire the button and per-quest events. Finished, OnValidated, Rewarded and OnQuestStarted all
 * lead back into Init, so every quest change reruns the selection. Pressing the button claims a
 * completed quest's reward through a command or starts navigation to the target quest. UnInit
 * removes all subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Helpers;
using Core;
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.Quests.Quests;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Quests;
using UnityEngine;
using QUATELOR;

namespace UI.NScreens.NLocalMapScreen
{
	public class BaseScreenQuestsPanel : MonoBehaviour
	{
        /// <summary>
        /// Decides what the button does: None ignores presses, Recommended navigates to the quest,
        /// Completed claims its reward.
        /// </summary>
        private enum WaitType
        {
            None,
            Recommended,
            Completed
        }

        /// <summary>
        /// Local Y position of the container when hidden. The move time below is in seconds.
        /// </summary>
        private const float QuestPanelHideYPosition = -240f;
		private const float QuestPanelMoveAnimationTime = 0.75f;

		[SerializeField]
		private UILabel _recommendedDescription;
		[SerializeField]
		private UILabel _completedDescription;

		[SerializeField]
		private UIButton _button;
		[SerializeField]
		private Transform _containerTransform;

		[SerializeField]
		private UIWidget _completedWidget;
		[SerializeField]
		private QUATELORNotificationCounter _completedCounter;

		/// <summary>
		/// Sentinel meaning the shown Y position has not been cached yet. Show compares against it
		/// with a small tolerance.
		/// </summary>
		private float _questPanelCachedStartYPosition = -1 * int.MaxValue;

		private UserQuest _target;
		private WaitType _waitType;
		/// <summary>
		/// Earliest UTC time at which Pressed accepts a press. SetState sets it.
		/// </summary>
		private DateTime _time;

		/// <summary>
		/// The visibility the panel is heading to, so Init only calls Show or Hide when the state
		/// actually changes.
		/// </summary>
		private bool _shouldBeShown;

		private bool _firstShow = true;
		/// <summary>
		/// Guards against adding the quest-started handler twice. Unsubscribe resets it.
		/// </summary>
		private bool _subscribedToQuestAddedEvent;

		private Sequence _moveSequence;

		public UIButton ButtonClaim
		{
			get { return _button; }
		}

		private bool _isInited;

		public void Init()
		{
			// A repeat Init first drops the old target's handlers and the shared subscriptions,
			// which also clears the flag checked next, so the block below resubscribes.
			if (_isInited)
			{
				Unsubscribe();
			}
			if (!_subscribedToQuestAddedEvent)
			{
				// Removing before adding leaves exactly one subscription.
				GameClient.Instance.QuestSystem.QuestsStartedEvent -= OnQuestStarted;
                GameClient.Instance.QuestSystem.QuestsStartedEvent += OnQuestStarted;
                _subscribedToQuestAddedEvent = true;
            }

            GameClient.Instance.QuestSystem.Sort();

			var completedExist = false;
			var recommendedExist = false;
            var normalExist = false;
            var completedQuests = new List<UserQuest>();
			var uncompletedQuests = new List<UserQuest>();

			// Works on a copy so the filtering below leaves the user's quest list untouched.
			var allQuests = new List<UserQuest>(GameClient.Instance.User.Quests.UserQuests);

            // When the Corporations functionality is unavailable, building quests whose TargetId
            // is "AnsibleRing" are dropped before grouping.
            if (!MainApplication.Instance.MainVersioning.CheckIfAvailable(Core.Versioning.MainVersioning.Functionality.Corporations))
            {
                int removedCount = allQuests.RemoveAll(x => x is BuildingUserQuest && ((BuildingUserQuest) x).TargetId == "AnsibleRing");
                uLogger.Log($"Removed {removedCount} unsupported quests");
            }

            // Fills the two lists and sets the existence flags through ref.
            GameClient.Instance.LocalQuests.GetQuestsGroups(allQuests, completedQuests, uncompletedQuests, 
				ref completedExist, ref recommendedExist, ref normalExist);

			// Completed quests take priority over normal ones. The first completed quest becomes
			// the target and the counter shows how many there are.
			if (completedExist)
			{
				if (!_shouldBeShown)
				{
					Show(instant: false);
				}

                _waitType = WaitType.Completed;
				// Relies on the grouping putting at least one quest in the list whenever its flag
				// is set.
				_target = completedQuests[0];
                _completedCounter.Set(completedQuests.Count, 1f);
			}
			else if (normalExist)
			{
				if (!_shouldBeShown)
				{
					Show(instant: false);
				}

                _waitType = WaitType.Recommended;
                _target = uncompletedQuests[0];
			}
			else
			{
                // With nothing to show, the button is hidden and the panel slides out. Returning
                // before SetState leaves _isInited false, so the next Init skips Unsubscribe,
                // while the quest-started subscription made above stays in place.
                _waitType = WaitType.None;
                _target = null;
                _button.gameObject.SetActive(false);
                if (_shouldBeShown)
                {
                    Hide(instant: false);
                }
				return;
			}

			SetState();
			_isInited = true;
		}

        public void Show(bool instant = false)
        {
	        // When UI animation is turned off globally, every show is instant.
	        instant = instant || !QUATELORHelper.AnimateUI;

            // The first Show caches the container's current Y as the shown position. Later shows
            // and the tween return to that value.
            if (Math.Abs(_questPanelCachedStartYPosition - -1 * int.MaxValue) < 0.001f)
				_questPanelCachedStartYPosition = _containerTransform.localPosition.y;

			// Stops any running move so a show and a hide never tween at the same time.
			KillSequence();
			_shouldBeShown = true;
			if (instant)
			{
				// Coroutines need an active object. When inactive, only _shouldBeShown changes and
				// the container is not moved.
				if (gameObject.activeSelf && gameObject.activeInHierarchy)
				{
					StartCoroutine(ShowInstantCoroutine());
				}
				return;
			}


			// Tweens only the Y coordinate from its current value to the cached position over 0.75
			// seconds with an OutQuad ease.
			_moveSequence = DOTween.Sequence();
            _moveSequence.Pause();
            _moveSequence.Append(DOTween.To(() => _containerTransform.localPosition.y,
				    value =>
                    {
	                    Vector3 localPos = _containerTransform.localPosition;
	                    localPos.y = value;
	                    _containerTransform.localPosition = localPos;
					},
                    _questPanelCachedStartYPosition, QuestPanelMoveAnimationTime)
                .SetEase(Ease.OutQuad));
            _moveSequence.Play();
		}

		private IEnumerator ShowInstantCoroutine()
		{
			// The cached position is applied one frame later, not at once.
			yield return null;
			var position = _containerTransform.localPosition;
			position.y = _questPanelCachedStartYPosition;
			_containerTransform.localPosition = position;
		}

        public void Hide(bool instant)
        {
			// Follows the same rule as Show: animation turned off forces an instant hide.
			instant = instant || !QUATELORHelper.AnimateUI;

			KillSequence();
			_shouldBeShown = false;

            _moveSequence = DOTween.Sequence();


            _moveSequence = DOTween.Sequence();
	        _moveSequence.Pause();

	        if (instant)
			{
				// Snaps Y to -240 and keeps the current X and Z.
				var pos = _containerTransform.localPosition;
				_containerTransform.localPosition = new Vector3(pos.x, QuestPanelHideYPosition, pos.z);
			}
			else
			{
				_moveSequence.Append(DOTween.To(()=> _containerTransform.localPosition.y, 
					value => 
					{
						var localPos = _containerTransform.localPosition;
						localPos.y = value;
						_containerTransform.localPosition = localPos;
					},
                    QuestPanelHideYPosition, QuestPanelMoveAnimationTime)
                .SetEase(Ease.OutQuad));
				_moveSequence.Play();
			}
        }

		private void SetState()
		{
			// Opens a 100 ms lockout. For example, after SetState at time t, presses before t +
			// 0.1 s are ignored by Pressed.
			_time = DateTime.UtcNow + new TimeSpan(0, 0, 0, 0, 100);

			// With no target nothing is wired, but the lockout time above is still refreshed.
			if (_target == null || _waitType == WaitType.None)
				return;

			_button.gameObject.SetActive(true);

			// AddIfNotPresent keeps one Pressed handler across repeated SetState calls.
			_button.onClick.AddIfNotPresent(Pressed);
			
			// Removes the handlers first so that re-running for the same target never subscribes
			// twice.
			_target.OnFinish -= Finished;
			_target.OnRewarded -= Rewarded;

            var controller = GameClient.Instance;
            var quests = controller.LocalQuests;
            quests.QuestCompletionValidated -= OnValidated;

            switch (_waitType)
            {
                // A recommended quest waits for the quest to finish or for completion to be
                // validated, and either one re-runs Init.
                case WaitType.Recommended:
                    _recommendedDescription.transform.parent.gameObject.SetActive(true);
                    _completedDescription.transform.parent.gameObject.SetActive(false);
                    _recommendedDescription.text = QuestHelper.GetQuestGoal(_target);

                    _target.OnFinish += Finished;
                    quests.QuestCompletionValidated += OnValidated;

                    break;
                // A completed quest waits only for its reward to be granted.
                case WaitType.Completed:
                    _completedDescription.transform.parent.gameObject.SetActive(true);
                    _recommendedDescription.transform.parent.gameObject.SetActive(false);
                    _completedDescription.text = QuestHelper.GetQuestGoal(_target);

                    _target.OnRewarded += Rewarded;
                    break;
            }
        }

        private void Finished(UserQuest quest)
        {
            Init();
		}

        private void OnValidated(int questId)
        {
            Init();
		}

		private void Rewarded(UserQuest quest)
		{
            // When quests remain, the panel is rebuilt at once. Otherwise Init runs after a 0.8
            // second interval.
            if (QuestHelper.HasQuests)
			{
				Init();
			}
			else
            {
                var sequence = DOTween.Sequence();
                sequence.Pause();
                sequence.AppendInterval(0.8f);
                sequence.AppendCallback(Init);
                sequence.Play(); 
            }
		}

		#region Unsubscribe

		/// <summary>
		/// Skips the target handlers when there is no target; the other subscriptions are
		/// always removed.
		/// </summary>
		private void Unsubscribe()
		{
            if (_target != null)
            {
				_target.OnFinish -= Finished;
				_target.OnRewarded -= Rewarded;
            }

			var controller = GameClient.Instance;
			if (controller != null)
			{
				controller.QuestSystem.QuestsStartedEvent -= OnQuestStarted;

				var quests = controller.LocalQuests;
				if (quests != null)
				{
					quests.QuestCompletionValidated -= OnValidated;
				}
			}

			// Clearing these makes the next Init resubscribe and treat the panel as not yet set
			// up.
			_subscribedToQuestAddedEvent = false;
			_target = null;
			_waitType = WaitType.None;
			_isInited = false;
		}

        private void OnQuestStarted(IList<UserQuest> startedQuests)
        {
			Init();
        }

		#endregion

		public void UnInit()
		{
			Unsubscribe();
		}

        private void Pressed()
        {
            // A press is ignored when the button is inactive in the hierarchy, when there is no
            // target, during the lockout, or when the wait type is None.
            if (!_button.gameObject.activeInHierarchy)
                return;

            if (_target == null || DateTime.UtcNow < _time || _waitType == WaitType.None)
                return;

            if (_waitType == WaitType.Completed)
            {
                // The rewards are captured before the command because Init in the callback
                // replaces _target.
                List<UserQuestRewardInfo> rewards = _target.Reward;
                GameClient.Instance.Commander.EnqueueCommand(new GetQuestRewardCmd()
                {
                    QuestId = _target.Id
                }, CommandFailBehaviour.ShowError, new System.Action<VoidResult>(result =>
                {
                    // The trail effect and the event point run only for a successful claim with
                    // rewards while the object is active. Init and the ClaimReward publish run
                    // whatever the result.
                    if (result.Success && rewards != null && gameObject.activeSelf)
                    {
                        QUATELORSystem.Instance.TrailEffectSystem.Play(rewards, _completedWidget.transform);
                        QUATELORSystem.Instance.AddNewEventPointInterest(new EventPointInterestHelper()
                        {
                            Context = "PowerIncrease",
                            EventType = SA.Shared.Logic.Parameters.EventType.RESOURCE,
                            IsPermanent = true,
                            Target = _completedCounter.transform
                        });
                    }
                    Init();
                    NQuestEvents.ClaimReward.Publish();
                }), null);
            }
            else
            {
                // Obvious quests navigate only after the user has passed the tutorial. Intro and
                // Legacy quests always navigate, and other types do nothing.
                switch (_target.TutorialType)
                {
                    case TutorialType.Obvious:
                        if (GameClient.Instance.User.PassedTutorial)
                        {
                            QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_target);
                        }
                        break;
                    case TutorialType.Intro:
                    case TutorialType.Legacy:
                        QUATELORSystem.Instance.NavigationSystem.StartQuestNavigation(_target);
                        break;

                }

            }
        }

        /// <summary>
        /// Does nothing when no sequence exists. Otherwise it kills the sequence and clears the
        /// reference so the next Show or Hide starts fresh.
        /// </summary>
        private void KillSequence()
        {
            if (_moveSequence == null)
                return;

            _moveSequence.Kill();
            _moveSequence = null;
        }
    }
}
