/*
 * Keeps the reward centre button in sync with the user's reward inventory. Every 0.5 s it updates
 * the notification counter, swaps the has-reward and empty visuals, shows or hides the button
 * content, and sends a log message for each item of rewards received since the last check. Every
 * frame it fades and scales the flares according to how far the top tween has moved between its
 * from and to positions.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Statistics;
using DG.Tweening;
using MelveLia.UnityLogClient;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Statistics.Events;
using PdEnums = SA.Shared.Logic.Statistics.Events.PdEnums;
using UI.Helpers;
using Client.Wrappers.Tutorial;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardCenterButton : MonoBehaviour
    {
        [SerializeField] private NBaseButton _rewardButton;
        [SerializeField] private GameObject _hasRewardState;
        [SerializeField] private GameObject _emptyState;
        [SerializeField] private GameObject _content;
        [SerializeField] private TweenPosition _topTween;
        [SerializeField] private Vector2 _flareAlphaRange;
        [SerializeField] private Vector2 _flareScaleRange;
        [SerializeField] private List<AlphaBlink> _flares;

        private const float NotificationUpdateTime = 0.5f;

        /// <summary>
        /// Starting at -1 means the first poll, even with zero items, counts as an increase and
        /// runs the logging scan. _lastReceiveDate starts at creation time, so only rewards
        /// received after that are logged.
        /// </summary>
        private int _lastRewardCount = -1;
        private System.DateTime? _lastReceiveDate = System.DateTime.UtcNow;
        private float _nextUpdateTime;

        public void OnRewardButtonClick()
        {
            StatisticsHelper.SendUiAction(PdEnums.Button.RewardWidget);
            ShowUIScreen.ShowRewardScreen();
        }

        private void UpdateRewardCounter()
        {
            // Polling is skipped completely while no counter, client or user exists, or during the
            // tutorial.
            if (_rewardButton.NotificationCounter == null || GameClient.Instance == null || GameClient.Instance.User == null || TutorialHelper.IsInTutorialMode) return;
            // The count is the total number of items, not rewards. For example, two rewards
            // holding 3 and 2 items give 5.
            int count = GameClient.Instance.User.Inventory.Rewards.Sum(r => r.Items.Count);
            bool hasRewards = count > 0;

            // The counter, visuals and _lastRewardCount change only while the content is visible.
            // If the content was hidden, it is shown at the end of this poll and the counter
            // catches up on the next poll, 0.5 s later.
            if (_content.gameObject.activeInHierarchy)
            {
                _rewardButton.NotificationCounter.Set(count, NotificationUpdateTime);
                _hasRewardState.SetActive(hasRewards);
                _emptyState.SetActive(!hasRewards);
                // The scan runs only when the item total grew. Collecting items lowers the count
                // and sends no logs.
                if (_lastRewardCount < count)
                {
                    for(var rewardIndex = 0; rewardIndex < GameClient.Instance.User.Inventory.Rewards.Count; rewardIndex++)
                    {
                        if (_lastReceiveDate != null && GameClient.Instance.User.Inventory.Rewards[rewardIndex].ReceiveDate > _lastReceiveDate )
                        {
                            for (var itemIndex = 0;
                                itemIndex < GameClient.Instance.User.Inventory.Rewards[rewardIndex].Items.Count;
                                itemIndex++)
                            {
                                LogManager.SendCustomLogMessage("CameReward",
                                    GameClient.Instance.User.Inventory.Rewards[rewardIndex].Description,
                                    GameClient.Instance.User.Inventory.Rewards[rewardIndex].Id + ";" +
                                    GameClient.Instance.User.Inventory.Rewards[rewardIndex].Items[itemIndex].Id +
                                    "count:" +
                                    GameClient.Instance.User.Inventory.Rewards[rewardIndex].Items[itemIndex].Count +
                                    ";");
                                
                            }
                            // The watermark moves to each newer reward as it is found, so later
                            // polls skip rewards that were already logged.
                            _lastReceiveDate = GameClient.Instance.User.Inventory.Rewards[rewardIndex].ReceiveDate;
                        }
                    }
                }
                _lastRewardCount = count;
            }

            // The button is visible only when at least one item is waiting and no tutorial is
            // running.
            _content.gameObject.SetActive(hasRewards && !TutorialHelper.IsInTutorialMode);
        }

        private void UpdateFlares()
        {
            // Converts the tween's current y into a fraction of its travel. With from.y 0, to.y 10
            // and y 5 the fraction is 0.5, so an alpha range of (0.2, 1) gives 0.6. Mathf.Lerp
            // clamps the fraction to 0..1.
            float totalDistance = _topTween.to.y - _topTween.from.y;
            float currentPosition = (_topTween.transform.localPosition.y - _topTween.from.y) / totalDistance;

            float alpha = Mathf.Lerp(_flareAlphaRange.x, _flareAlphaRange.y, currentPosition);
            float scale = Mathf.Lerp(_flareScaleRange.x, _flareScaleRange.y, currentPosition);
            foreach (AlphaBlink flare in _flares)
            {
                flare.AlphaModifier = alpha;
                flare.transform.localScale = Vector3.one * scale;
            }
        }

        private void Start()
        {
            // Clicks come through the button's postponed click event, which sends the UI statistic
            // and opens the reward screen.
            _rewardButton.OnPostponedClick += OnRewardButtonClick;
        }

        private void Update()
        {
            // Throttles the inventory scan to once per NotificationUpdateTime. The flares below
            // still update every frame.
            if (Time.time > _nextUpdateTime)
            {
                _nextUpdateTime = Time.time + NotificationUpdateTime;
                UpdateRewardCounter();
            }

            UpdateFlares();
        }
    }
}
