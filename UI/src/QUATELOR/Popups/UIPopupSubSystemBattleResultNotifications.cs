/*
 * Shows a battle result through BattleResultNotificationPopup. Defeats are skippable at once, with
 * the skip button shown only on the global map. When the popup reports that it can be skipped,
 * skipping is enabled 1.1 seconds later. Victories on the global map appear after a serialized
 * delay. Params of the wrong type free the subsystem and raise the hidden event instead of showing
 * anything.
 */
using Game;
using Game.Common.Modes;

namespace QUATELOR.Popups
{
    using Common.NAnimation.AnimationStateControllers;
    using Core;
    using Core.Utilities;
    using System.Collections;
    using UI.NPopups;
    using UnityEngine;

    public class UIPopupSubSystemBattleResultNotifications : UISkippablePopupSubSystem<BattleResultPopupParams>, IAnimatorStateControllerShownListener, IAnimatorStateControllerHiddenListener
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private BattleResultNotificationPopup _battleResultNotificationPopup;
        public override bool IsFree { get; protected set; }
        public override float MaxTimeShown => 30f;
        public override UIPopupSystem.PopupNotificationType[] ApplicableNotificationTypes => new[]
        {
            UIPopupSystem.PopupNotificationType.Battle
        };

        [SerializeField]
        private float _victoryNotificationDelay;

        private Coroutine _cachedCoroutine;

        private bool _canSkip;

        public override void Show(PopupParamsBase popupParams, int popupCount)
        {
            // A wrong type is logged, the subsystem is freed and the hidden event is raised, so a
            // listening wrapper deactivates.
            var notificationParams = popupParams as BattleResultPopupParams;
            if (notificationParams == null)
            {
                IsFree = true;
                uLogger.Log("Battle result notification system received a wrong type of a popup!", uLogLevel.Error);
                TriggerHiddenEvent();
                return;
            }

            // Subscribed on each Show and removed in OnStateHidden.
            _battleResultNotificationPopup.OnCanSkipEvent.Subscribe(OnCanSkipHandler);
            EnableSkipButton(!notificationParams.Model.IsVictory && GameSceneManager.CurrentGameModeType == GameModeType.GlobalMap);
            _canSkip = !notificationParams.Model.IsVictory;

            base.Show(popupParams, popupCount);
            if (notificationParams.Model.IsVictory && GameSceneManager.CurrentGameModeType == GameModeType.GlobalMap)
            {
                _battleResultNotificationPopup.ShowWithDelay(notificationParams.Model, _victoryNotificationDelay);
            }
            else
            {
                _battleResultNotificationPopup.Show(notificationParams.Model);
            }
        }

        private void OnCanSkipHandler(bool can)
        {
            if (can)
            {
                _cachedCoroutine = StartCoroutine(DelayedSkip());
            }
        }

        /// <summary>
        /// After 1.1 seconds, enables the skip button and allows skipping.
        /// </summary>
        private IEnumerator DelayedSkip()
        {
            yield return new WaitForSeconds(1.1f);
            StopCoroutine(_cachedCoroutine);
            _cachedCoroutine = null;
            EnableSkipButton(true);
            _canSkip = true;
        }

        /// <summary>
        /// Clicks are ignored until _canSkip is set.
        /// </summary>
        protected override void HandleSkipClicked()
        {
            if (_canSkip)
            {
                base.HandleSkipClicked();
            }
        }

        protected override void OnSkipToLastFrame()
        {
            _battleResultNotificationPopup.SkipAnimations();
        }

        /// <summary>
        /// Unsubscribes after the hidden event, which pairs with the subscription made in Show.
        /// </summary>
        public void OnStateHidden()
        {
            IsFree = true;
            TriggerHiddenEvent();
            _battleResultNotificationPopup.OnCanSkipEvent.Del(OnCanSkipHandler);
        }

        /// <summary>
        /// A cross-fade of zero duration switches straight to the Hidden state.
        /// </summary>
        public override void HideImmediately()
        {
            _animator.CrossFade("Hidden", 0.0f);
        }

        public void OnStateShown()
        {
            _animator.SetBool("Instantly", false);
        }
    }
}
