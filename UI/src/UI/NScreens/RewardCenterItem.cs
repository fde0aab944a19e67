/*
 * Shows one reward item inside a reward card and lets the player collect it. Setup resets the
 * ready and collected visuals to match the model. A click marks the model collected, hides the
 * item visual, cross-fades the ready widget into the collected widget over _collectAnimationTime,
 * and raises ItemCollected so the owning container can react.
 */
using System;
using Core.Utilities.Extensions;
using DG.Tweening;
using UI.NScreens.LeagueRewardSubScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardCenterItem : MonoBehaviour
    {
        [SerializeField] private LeagueRewardScreen.RewardItemFxContainer _rewardItem;
        [SerializeField] private UILabel _labelDescription;
        [SerializeField] private UIButton _getRewardButton;
        [SerializeField] private UIWidget _readyWidget;
        [SerializeField] private UIWidget _collectedWidget;
        [SerializeField] private float _collectAnimationTime;

        private RewardItemModel _itemInfo;
        private Tweener       _alphaTweener;
        private UIWidget     _widget;

        private float _alpha;

        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check.
        /// </summary>
        public event Action ItemCollected = () => { };

        public void Setup(RewardItemModel itemInfo, RewardItemFxPanel fxPanel)
        {
            // Reset runs first so a fade still running from the item's previous use is completed
            // before the new alphas are set.
            Reset(itemInfo.Collected);
            _itemInfo = itemInfo;
            _labelDescription.text = itemInfo.RewardInfo.Description;
            _rewardItem.Setup(itemInfo.RewardInfo, fxPanel);
            _rewardItem.Show();
        }

        public void SetWidth(int width)
        {
            if (_widget == null)
            {
                _widget = GetComponent<UIWidget>();
            }

            _widget.width = width;
        }

        private void CollectReward()
        {
            // Repeated clicks on an already collected item do nothing and raise no event.
            if (_itemInfo.Collected) return;
            _itemInfo.Collect();
            AnimateCollect();
            ItemCollected();
        }

        private void AnimateCollect()
        {
            _rewardItem.Hide();
            _alpha = 1;
            // Drives the private _alpha from 1 to 0. AlphaTweenHandler copies each value onto both
            // widgets.
            _alphaTweener = DOTween.To(() => _alpha, AlphaTweenHandler, 0, _collectAnimationTime).SetAutoKill(true);
        }

        private void AlphaTweenHandler(float alpha)
        {
            _alpha = alpha;
            _readyWidget.alpha = alpha;
            // The two widgets always sum to full opacity. At 0.25 the ready widget is 0.25 and the
            // collected widget is 0.75.
            _collectedWidget.alpha = 1 - alpha;
        }

        private void Reset(bool collected)
        {
            if (_alphaTweener != null)
            {
                // Kill(true) completes the tween, so its final values are applied before the
                // alphas below overwrite them.
                _alphaTweener.Kill(true);
                _alphaTweener = null;
            }

            _readyWidget.alpha = collected ? 0 : 1;
            _collectedWidget.alpha = collected ? 1 : 0;
        }

        private void OnGetRewardButtonClick()
        {
            CollectReward();
        }

        private void Start()
        {
            // AddIfNotPresent keeps the click handler from being registered twice on the same
            // button.
            _getRewardButton.onClick.AddIfNotPresent(new EventDelegate.Callback(OnGetRewardButtonClick));
        }
    }
}
