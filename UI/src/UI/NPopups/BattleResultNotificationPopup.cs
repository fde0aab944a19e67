/*
 * Drives the popup that reports a battle result. Show takes a BattleResultNotificationPopupModel
 * and switches the view-state groups for victory or defeat, reward and losses. It then fills the
 * title, reward items and power-loss module, plays the animator's Show state and publishes
 * OnCanSkipEvent with true. ShowWithDelay runs the same call later through a coroutine.
 * StartRewardAnimation and StartLossAnimation run the staged reveals, and SkipAnimations finishes
 * them early through the shared _isInstant flag, so items shown afterwards also appear at once; it
 * does nothing until Show has set the model.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Widgets.Labels;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UnityEngine;

namespace UI.NPopups
{
    public class BattleResultNotificationPopup : MonoBehaviour
    {
        [SerializeField] private NLabel _mainTitleLabel;
        [SerializeField] private NLabel _shadowTitleLabel;

        [SerializeField] private BattleResultNotificationPopupRewardItem _metalReward;
        [SerializeField] private BattleResultNotificationPopupRewardItem _amReward;
        [SerializeField] private BattleResultNotificationPopupRewardItem _polyReward;
        [SerializeField] private BattleResultNotificationPopupRewardItem _creditsReward;
        /// <summary>
        /// Items revealed one by one by StartRewardAnimation. Only those whose GameObject is active
        /// are counted and shown, in array order.
        /// </summary>
        [SerializeField] private BattleResultNotificationPopupRewardItem[] _rewardItemsForAnimation;
        [SerializeField] private UIGrid _resourcesGrid;

        [SerializeField] private BattleResultNotificationPopupPowerLossModule _lossViewModule;

        [SerializeField] private ViewStateControllerVictoryDefeatNotification _viewStateController;
        [SerializeField] private Animator _animator;

        /// <summary>
        /// Seconds allotted to each active reward item; the whole reveal lasts this times the
        /// number of active items.
        /// </summary>
        private float _showRewardSequenceTime = 0.33f;

        private BattleResultNotificationPopupModel _model;
        private Coroutine _cachedCoroutine;
        /// <summary>
        /// Set by SkipAnimations and cleared by Show. It is passed to each reward item's Show, so
        /// items revealed after a skip appear instantly.
        /// </summary>
        private bool _isInstant;

        public EventTrigger<bool> OnCanSkipEvent = new EventTrigger<bool>();

        public void ShowWithDelay(BattleResultNotificationPopupModel model, float delay)
        {
            _cachedCoroutine = StartCoroutine(DelayedShow(model, delay));
        }

        public void Show(BattleResultNotificationPopupModel model)
        {
            // Clears the skip state of a previous showing: _isInstant goes back to false, and the
            // next line undoes the speed of 10 that SkipAnimations may have set.
            _isInstant = false;

            _animator.speed = 1.0f;

            _model = model;

            SetResultState();
            SetTitleText();
            SetRewardState();

            // Reward items are filled only when the model's reward total is non-zero; otherwise
            // the NoReward view state is used instead.
            if (_model.HasReward)
            {
                SetRewards();
            }

            SetLossesState();
            SetLosses();

            _animator.Play("Show");

            // Tells listeners the popup can now be skipped.
            OnCanSkipEvent.Publish(true);
        }

        IEnumerator DelayedShow(BattleResultNotificationPopupModel model, float delay)
        {
            yield return new WaitForSeconds(delay);
            StopCoroutine(_cachedCoroutine);
            _cachedCoroutine = null;
            Show(model);
        }

        private void SetLosses()
        {
            _lossViewModule.Setup(_model.BattlePowerLoss, _model.RankAfterBattle);
        }

        private void SetResultState()
        {
            var victoryDefeatState = _model.IsVictory ? VSM_ContainerViewStateManager.VSM_BattleResultNotificationResult.Victory : VSM_ContainerViewStateManager.VSM_BattleResultNotificationResult.Defeat;
            _viewStateController.SwitchIntoState(
                VSM_ContainerViewStateManager.Managers.VSM_BattleResultNotificationResult.ToString(),
                victoryDefeatState.ToString());
        }

        private void SetLossesState()
        {
            var hasLossModuleState = _model.HasLosses
                ? VSM_ContainerViewStateManager.VSM_BattleResultNotificationLosses.Losses
                : VSM_ContainerViewStateManager.VSM_BattleResultNotificationLosses.NoLosses;
            _viewStateController.SwitchIntoState(
                VSM_ContainerViewStateManager.Managers.VSM_BattleResultNotificationLosses.ToString(),
                hasLossModuleState.ToString());
        }

        private void SetRewardState()
        {
            var hasRewardModuleState = _model.HasReward
                ? VSM_ContainerViewStateManager.VSM_BattleResultNotificationReward.Reward
                : VSM_ContainerViewStateManager.VSM_BattleResultNotificationReward.NoReward;
            _viewStateController.SwitchIntoState(
                VSM_ContainerViewStateManager.Managers.VSM_BattleResultNotificationReward.ToString(),
                hasRewardModuleState.ToString());
        }

        public void StartRewardAnimation()
        {
            var count = _rewardItemsForAnimation.Count(q => q.gameObject.activeSelf);
            int currentlyAnimatedRewardIndex = 0;
            int nextGoal = 0;

            float animationTimeline = 0;
            DOTween.To(() => animationTimeline, value =>
            {
                    animationTimeline = value;

                    // The tween value rises linearly from 0 to count - 1, and one more item is
                    // shown each time it reaches the next whole number. With three active items
                    // the tween runs 0.99 s and reveals them at values 0, 1 and 2. float.Epsilon
                    // lets the first item show on the first update, while the value is still 0.
                    if (value + float.Epsilon >= nextGoal)
                    {
                        // Steps past inactive items, so the index lands on the next active one
                        // before it is shown.
                        while (currentlyAnimatedRewardIndex < _rewardItemsForAnimation.Length &&
                               !_rewardItemsForAnimation[currentlyAnimatedRewardIndex].gameObject.activeSelf)
                        {
                            currentlyAnimatedRewardIndex++;
                        }
                        _rewardItemsForAnimation[currentlyAnimatedRewardIndex].Show(_isInstant);
                        nextGoal++;
                        currentlyAnimatedRewardIndex++;
                    }
                },
                count - 1, _showRewardSequenceTime * count).SetEase(Ease.Linear);
        }

        public void StartLossAnimation()
        {
            _lossViewModule.StartTextAnimation();
        }

        public void SkipAnimations()
        {
            // There is nothing to skip before Show has set the model.
            if (_model == null)
                return;

            _isInstant = true;

            // reward
            if (_model.HasReward == false)
            {
                // Without rewards there is nothing to reveal, so the animator runs ten times
                // faster to reach the end of its clip sooner.
                _animator.speed = 10;
            }
            else
            {
                // Shows every reward item at once, including those the running tween has not
                // reached yet.
                _rewardItemsForAnimation.ForEach(item =>
                {
                    item.Show(_isInstant);
                });
            }
        }

        private void SetTitleText()
        {
            var key = _model.IsVictory ? "n_report_headervictory" : "n_report_headerdefeat";
            string text = NLocaleSystem.GetString(key);

            // The shadow label gets the same localized text, so both layers always match.
            _mainTitleLabel.text = text;
            _shadowTitleLabel.text = text;
        }

        private void SetRewards()
        {
            // Resource amounts are cast to long, which drops any fractional part, and each item
            // also receives the victory flag.
            _metalReward.Setup((long)_model.Reward.Metal, _model.IsVictory);
            _amReward.Setup((long)_model.Reward.AM, _model.IsVictory);
            _polyReward.Setup((long)_model.Reward.Polymer, _model.IsVictory);
            // The credits item is always hidden here, whatever the reward holds.
            _creditsReward.SetActive(false);
            _resourcesGrid.enabled = true;
        }
    }
}
