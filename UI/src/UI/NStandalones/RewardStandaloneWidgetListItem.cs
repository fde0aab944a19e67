/*
 * One flying reward icon. Setup shows the reward's icon and resets the item to full size and zero
 * alpha. The base move-animation class plays the show, hold, move and hide sequences defined here:
 * fade in, wait, then move to the target while shrinking and fading out. Resetting in Setup
 * matters because a pooled item is left small and transparent by its last move.
 */
namespace UI.NStandalones
{
    using SA.Shared.Logic.Storable.Quests;
    using DG.Tweening;
    using NScreens;
    using NScreens.LeagueRewardSubScreen.Model;
    using QUATELOR.Widgets;
    using UnityEngine;

    public class RewardStandaloneWidgetListItem : BaseMoveAnimationFX
    {
        [SerializeField]
        private ItemIconWidget _itemIcon;

        [SerializeField]
        private QUATELOR.Common.NAnimation.NAnimationController.QUATELORAnimationStateManager _backAnimationStateManager;

        private bool _initialized;

        private int _maxSize = 120;

        /// <summary>
        /// Default durations in seconds for the four phases; hide has zero length and no sequence.
        /// </summary>
        protected override float DefaultShowAnimationTime => 0.55f;

        protected override float DefaultHoldAnimationTime => 0.5f;

        protected override float DefaultMoveAnimationTime => 0.25f;

        protected override float DefaultHideAnimationTime => 0f;

        protected override float FinalSize => 0.4f;

        protected override Sequence ShowAnimationSequence
        {
            get
            {
                var sequence = DOTween.Sequence();

                // Fades the item's alpha from its current value to 1 with an InOutCirc ease.
                sequence.Append(
                    DOTween.To(
                    () => WidgetAnimatedAlpha.Alpha,
                    (value) =>
                    {
                        SetTransparency(value);
                    },
                    1f,
                    ShowAnimationTime).SetEase(Ease.InOutCirc));

                return sequence;
            }
        }

        protected override Sequence HoldAnimationSequence
        {
            get
            {
                var sequence = DOTween.Sequence();

                sequence.AppendCallback(() =>
                {
                });

                // Keeps the item fully visible in place for HoldAnimationTime.
                sequence.AppendInterval(HoldAnimationTime);

                return sequence;
            }
        }

        protected override Sequence MoveAnimationSequence
        {
            get
            {
                // The move runs for the whole time, while the shrink and fade start after
                // time/2.2. At 0.25 seconds, they wait 0.114 seconds and run for 0.136.
                var firstPartTime = MoveAnimationTime / 2.2f;
                var secondPartTime = MoveAnimationTime - firstPartTime;

                var sequence = DOTween.Sequence();

                sequence.Append(DOTween.To(
                    () => transform.position,
                    (value) =>
                    {
                        transform.position = value;
                    },
                    Target != null ? Target.position : TargetPosition,
                    MoveAnimationTime).SetEase(Ease.InBack))
                    .Join(DOTween.To(
                    () => transform.localScale,
                    (value) =>
                    {
                        transform.localScale = value;
                    },
                    new Vector3(FinalSize, FinalSize, FinalSize),
                    secondPartTime).SetEase(Ease.OutQuad).SetDelay(firstPartTime))
                    .Join(DOTween.To(
                    () => WidgetAnimatedAlpha.Alpha,
                    (value) =>
                    {
                        SetTransparency(value);
                    },
                    0f,
                    secondPartTime).SetEase(Ease.OutQuad).SetDelay(firstPartTime));

                return sequence;
            }
        }

        protected override Sequence HideAnimationSequence => null;

        public void Setup(UserQuestRewardInfo reward)
        {
            if (!_initialized)
            {
                _initialized = true;
            }

            // The reward is wrapped so the shared item icon widget can display it.
            var info = new LeagueQuestRewardInfo(reward);
            _itemIcon.Setup(info, false, false);

            transform.localScale = Vector3.one;
            // The item starts invisible and at scale 1, so the show phase fades it in from zero.
            SetTransparency(0f);
            gameObject.SetActive(true);
        }
    }
}
