/*
 * Shows a row of quest reward icons that fly one by one toward a target anchor. ShowReward filters
 * the rewards and sizes the table by taking items from a pool or creating new ones. It then
 * configures each item and builds a staggered DOTween sequence. Only one animation runs at a time:
 * calls made while busy are queued. When the last item finishes, OnAnimationFinished replays the
 * next queued list, faster if more lists remain.
 */
namespace UI.NStandalones
{
    using System.Collections.Generic;
    using SA.Shared.Logic.Modules.UserLogic.Quests;
    using SA.Shared.Logic.Storable.Quests;
    using Core;
    using Core.Resources.Dynamic;
    using DG.Tweening;
    using QUATELOR.Widgets;
    using UnityEngine;

    public class RewardStandaloneWidget : BaseStandaloneWidget
    {
        public const float DefaultSpeedMultiplier = 1f;
        /// <summary>
        /// Used in place of the requested speed while older calls are still waiting in the queue.
        /// </summary>
        public const float QuickShowSpeedMultiplier = 2;

        private const string PathToListItemPrefab = "QUATELORStandaloneWidgets/RewardStandaloneWidget/RewardStandaloneWidgetListItem";
        /// <summary>
        /// Seconds between item starts at speed 1; it is divided by the speed multiplier.
        /// </summary>
        private const float DefaultInterval = 0.185f;

        [SerializeField]
        private UITable _rewardTable;

        [SerializeField]
        private Transform _poolTransform;

        [SerializeField]
        private Transform _target;

        private Sequence _animationSequence;

        /// <summary>
        /// Used items are the visible ones in table order; pooled items sit under _poolTransform
        /// for reuse instead of being destroyed.
        /// </summary>
        private readonly List<RewardStandaloneWidgetListItem> _rewardUsedListItems = new List<RewardStandaloneWidgetListItem>();
        private readonly List<RewardStandaloneWidgetListItem> _rewardPoolListItems = new List<RewardStandaloneWidgetListItem>();

        public float AnimationSpeedMultiplier = DefaultSpeedMultiplier;

        static RewardStandaloneWidget()
        {
            Name = nameof(RewardStandaloneWidget);
        }

        /// <summary>
        /// False from the moment a reward list starts animating until the last item reports that
        /// its animation has finished.
        /// </summary>
        private bool _readyToUse = true;
        /// <summary>
        /// Filtered reward lists that arrived while an animation was running, replayed in arrival
        /// order.
        /// </summary>
        private readonly Queue<List<UserQuestRewardInfo>> _cachedCalls = new Queue<List<UserQuestRewardInfo>>();
        public bool Blocked { get; set; }

        public override void Show(StandaloneWidgetParams widgetParams)
        {
            base.Show(widgetParams);
            // Casting throws if the parameters are not RewardStandaloneWidgetParams.
            var reward = (RewardStandaloneWidgetParams)widgetParams;

            ShowReward(reward.Rewards, reward.PreferedAnimationSpeedMultiplier);
        }

        public override void Dispose()
        {
            base.Dispose();
            DOTween.Kill(gameObject);
        }

        public void ShowReward(List<UserQuestRewardInfo> initialRewards, float animationSpeedMultiplier = DefaultSpeedMultiplier)
        {
            if (Blocked)
            {
                return;
            }

            // Copying the list keeps the filtering below from changing the caller's list.
            var rewards = new List<UserQuestRewardInfo>(initialRewards);

            // Work task tokens and tutorial boosters are never shown; if nothing else is left, the
            // call does nothing.
            rewards.RemoveAll(x => x.RewardType == UserQuestRewardType.WorkTaskToken || x.RewardType == UserQuestRewardType.TutorialBooster);

            if (rewards.Count == 0)
            {
                return;
            }

            // The field is updated even when the call is queued, so the replay uses the most
            // recent requested speed.
            AnimationSpeedMultiplier = animationSpeedMultiplier;

            if (!_readyToUse)
            {
                _cachedCalls.Enqueue(rewards);
                return;
            }
            // Only this call's local speed changes to 2; the field keeps the requested value.
            if (_cachedCalls.Count > 0)
            {
                animationSpeedMultiplier = QuickShowSpeedMultiplier;
            }

            _readyToUse = false;

            var rewardsCount = rewards.Count;
            var currentItemsCount = _rewardUsedListItems.Count;
            var itemsInPoolCount = _rewardPoolListItems.Count;

            // The pool count is read before the loop, so each pooled item is used before new ones
            // are made. With 3 rewards, 1 used and 1 pooled: the first pass moves the pooled item
            // and the second creates one.
            if (rewardsCount > currentItemsCount)
            {
                var itemsNeed = rewardsCount - currentItemsCount;

                for (var i = 0; i < itemsNeed; i++)
                {
                    if (i < itemsInPoolCount)
                    {
                        MoveItemFromPool(_rewardPoolListItems[0]);
                    }
                    else
                    {
                        AddListItem();
                    }
                }
            }
            else if (rewardsCount < currentItemsCount)
            {
                var itemsNeed = currentItemsCount - rewardsCount;
                for (var i = 0; i < itemsNeed; i++)
                {
                    // Always removes from the front of the used list, so the remaining items slide
                    // forward.
                    MoveItemToPool(_rewardUsedListItems[0]);
                }
            }

            for (var i = 0; i < rewardsCount; i++)
            {
                var reward = rewards[i];

                _rewardUsedListItems[i].Setup(reward);
                _rewardUsedListItems[i].transform.name = $"ListItem{i}";
            }

            // Lays out the table again, since items may have been added or removed.
            _rewardTable.Reposition();
            ShowAnimation(animationSpeedMultiplier);
        }

        private void ShowAnimation(float animationSpeedMultiplier)
        {
            if (_animationSequence != null)
            {
                _animationSequence.Kill();
                _animationSequence = null;
            }

            var mainSequence = DOTween.Sequence();
            // Speed 2 gives a time multiplier of 0.5, so items start 0.0925 seconds apart and each
            // plays at half its duration.
            var animationTimeMultiplier = 1 / animationSpeedMultiplier;

            for (var i = 0; i < _rewardUsedListItems.Count; i++)
            {
                // Copied per iteration so each callback plays its own item.
                var itemIndex = i;

                mainSequence.AppendInterval(DefaultInterval * animationTimeMultiplier);

                // A scene object tagged RewardTargetAnchor takes priority over the serialized
                // _target.
                var targetAnchor = GameObject.FindGameObjectWithTag("RewardTargetAnchor");

                Transform target = targetAnchor != null ? targetAnchor.transform : _target;

                mainSequence.AppendCallback(
                () =>
                {
                    _rewardUsedListItems[itemIndex].Play(_rewardUsedListItems[itemIndex].transform, target, animationTimeMultiplier);
                });
            }

            // Only the last item is hooked, since it starts last. Removing before adding prevents
            // a duplicate when the same item was last before.
            _rewardUsedListItems[_rewardUsedListItems.Count - 1].OnAllAnimationFinished -= OnAnimationFinished;
            _rewardUsedListItems[_rewardUsedListItems.Count - 1].OnAllAnimationFinished += OnAnimationFinished;

            _animationSequence = mainSequence;
            mainSequence.Play();
        }

        private void AddListItem()
        {
            var mainApplication = MainApplication.Instance;
            var mainResources = mainApplication.MainResources;

            var item = mainResources.GetAndCreate(PathToListItemPrefab);
            var listItem = item.Instance.transform;

            // Reparenting keeps the world scale, so the local scale is reset to one.
            listItem.parent = _rewardTable.transform;
            listItem.localScale = Vector3.one;

            _rewardUsedListItems.Add(
                listItem.GetComponent<RewardStandaloneWidgetListItem>());
        }

        private void MoveItemToPool(RewardStandaloneWidgetListItem item)
        {
            _rewardUsedListItems.Remove(item);
            _rewardPoolListItems.Add(item);
            item.transform.parent = _poolTransform;
        }

        private void MoveItemFromPool(RewardStandaloneWidgetListItem item)
        {
            _rewardPoolListItems.Remove(item);
            _rewardUsedListItems.Add(item);
            item.transform.parent = _rewardTable.transform;
        }

        /// <summary>
        /// Unhooks itself, marks the widget free and replays the oldest queued list. If Blocked is
        /// set by then, that list is dropped and the rest stay queued until another animation
        /// finishes.
        /// </summary>
        private void OnAnimationFinished(BaseMoveAnimationFX fxScript)
        {
            fxScript.OnAllAnimationFinished -= OnAnimationFinished;
            _readyToUse = true;
            
            if (_cachedCalls.Count == 0)
                return;

            var rewards = _cachedCalls.Dequeue();
            ShowReward(rewards, AnimationSpeedMultiplier);
        }
    }
}
