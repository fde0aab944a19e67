/*
 * Drives the reward screen's animator states and the get-reward button's fade. Each Play call uses
 * layer 0 and a normalized time: 0 starts the state from the beginning, and 1 jumps to its end.
 * Because one layer holds one state, the last Play call decides what is shown. SkipAnimations
 * therefore ends on the reward list, fully shown.
 */
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;

namespace UI.NScreens
{
    public class LeagueGetRewardsVisualStateController : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private AnimatedAlpha _getRewardButtonAlpha;

        [SerializeField]
        private float _getRewardButtonTweenTime;

        [SerializeField]
        private Ease _getRewardButtonTweenEase;

        private const string OpenChestStateName = "OpenChest";
        private const string ShowRewardStateName = "ShowRewardList";

        public void PlayOpenChest(bool instant = false)
        {
            int value = instant ? 1 : 0;
            _animator.Play(OpenChestStateName, 0, value);
        }

        public void PlayShowDetails(bool instant = false)
        {
            int value = instant ? 1 : 0;
            _animator.Play(ShowRewardStateName, 0, value);
        }

        public void SkipAnimations()
        {
            PlayOpenChest(true);
            PlayShowDetails(true);
            _animator.playbackTime = 1f;
            DOTween.Kill(_getRewardButtonAlpha.Alpha, false);
            // Forces the button fully visible, whatever fade was running.
            _getRewardButtonAlpha.Alpha = 1f;
        }

        /// <summary>
        /// The instant path sets alpha directly. Otherwise the alpha tweens from its current value
        /// to 1 over _getRewardButtonTweenTime using the configured ease.
        /// </summary>
        public void ShowGetRewardButton(bool instant = false)
        {
            if (instant)
            {
                _getRewardButtonAlpha.Alpha = 1f;
                return;
            }

            DOTween.To(() => _getRewardButtonAlpha.Alpha, (a) => _getRewardButtonAlpha.Alpha = a, 1, _getRewardButtonTweenTime)
                .SetEase(_getRewardButtonTweenEase);
        }
    }
}
