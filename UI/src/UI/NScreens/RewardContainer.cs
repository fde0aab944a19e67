/*
 * Displays one reward card: a localized header built from the reward description, the local date
 * and time, and a table of pooled item rows for the items not yet collected. The same component is
 * used as a hidden measuring sample: GetRewardHeight lays out the header text and computes the
 * card height from the item and header line counts. When an item is collected, the card raises
 * RewardUpdated with its reward so the list can re-measure or remove it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardContainer : MonoBehaviour
    {
        [SerializeField] private UILabel _headerLabel;
        [SerializeField] private UILabel _dateLabel;
        [SerializeField] private UILabel _timeLabel;
        [SerializeField] private UITable _itemsTable;
        [SerializeField] private UIRect  _tableAnchor;
        [SerializeField] private GameObject _itemPrefab;
        [SerializeField] private int _bottomOffset;
        [SerializeField] private List<RewardCenterItem> _itemsPool;

        private const string DateFormatString = "d MMM yyyy";
        private const string TimeFormatString = "HH:mm:ss";
        private const string DescriptionSeparator = ";";
        /// <summary>
        /// Fixed layout heights used by GetRewardHeight. The base height already includes the first
        /// row of items.
        /// </summary>
        private const float BaseHeight  = 175f;
        private const float HeaderRowHeight   = 35.94f;
        private const float ItemRowHeight     = 138.28f;

        private const int WidthOffset = 60;
        
        private CustomRewardModel _reward;
        private int               _prevItemsCount;

        public event Action<CustomRewardModel> RewardUpdated = (reward => { });

        public void Setup(CustomRewardModel reward, RewardItemFxPanel fxPanel, int height)
        {
            // A rebuild is skipped when the same reward is shown with the same number of
            // uncollected items. Reset clears this cache.
            int itemsCount = reward.Items.Count(i => !i.Collected);
            if (_reward == reward && _prevItemsCount == itemsCount)
            {
                return;
            }
            
            _reward = reward;
            _prevItemsCount = itemsCount;
            
            SetupContainer(fxPanel, height);
        }

        private void SetupContainer(RewardItemFxPanel fxPanel, int height)
        {
            SetupHeaderText(_reward.Description);
            // The date is shown in local time. The formats produce, for example, 5 MAR 2024 and
            // 14:07:09, with month names from the current culture.
            DateTime localTime = _reward.Date.ToLocalTime();
            _dateLabel.text = localTime.ToString(DateFormatString).ToUpperInvariant();
            _timeLabel.text = localTime.ToString(TimeFormatString);
            _itemsTable.GetComponent<UIWidget>().UpdateAnchors();
            SetupItems(_reward.Items, fxPanel);
            GetComponent<UIWidget>().height = height;
        }

        public int GetRewardHeight(CustomRewardModel reward)
        {
            SetupHeaderText(reward.Description);
            // Items are counted as two per row, and the first row is part of BaseHeight. With 5
            // uncollected items and a two-line header: ceil(2.5) - 1 = 2 extra rows, so 175 +
            // 276.56 + 71.88 = 523.44, rounded to 523, plus _bottomOffset. The line count is valid
            // only because SetupHeaderText processed this description first.
            int rows = Mathf.CeilToInt(reward.Items.Where(i => !i.Collected).ToList().Count / 2f) - 1;
            int headerRowCount = _headerLabel.GetLineCount();
            int totalHeight = Mathf.RoundToInt(BaseHeight + (rows * ItemRowHeight) + (headerRowCount * HeaderRowHeight));
            totalHeight += _bottomOffset;
            return totalHeight;
        }

        public void Reset()
        {
            _reward = null;
            _prevItemsCount = 0;
        }

        private void SetupItems(List<RewardItemModel> itemsInfos, RewardItemFxPanel fxPanel)
        {
            itemsInfos = itemsInfos.Where(i => !i.Collected).ToList();
            // The pool only grows. Surplus pooled items are hidden further below, never destroyed.
            int itemsToCreate = Mathf.Max(0, itemsInfos.Count - _itemsPool.Count);
            for (int i = 0; i < itemsToCreate; i++)
            {
                GameObject go = Instantiate(_itemPrefab, _itemsTable.transform);
                RewardCenterItem item = go.GetComponent<RewardCenterItem>();
                // Each pooled item is subscribed exactly once, when it is created.
                item.ItemCollected += UpdateReward;
                _itemsPool.Add(item);
            }

            for (int i = 0; i < _itemsPool.Count; i++)
            {
                RewardCenterItem item = _itemsPool[i];
                bool dataExists = i < itemsInfos.Count;
                item.gameObject.SetActive(dataExists);
                if (dataExists)
                {
                    item.Setup(itemsInfos[i], fxPanel);
                }
            }

            // Widths are set before the table repositions, and the anchor updates after that, so
            // the layout uses the final item sizes.
            SetItemsWidth();
            _itemsTable.Reposition();
            _tableAnchor.UpdateAnchors();
        }

        private void SetupHeaderText(string description)
        {
            _headerLabel.text = ParseRewardDescription(description);
            _headerLabel.ProcessText();
        }

        private void UpdateReward()
        {
            RewardUpdated(_reward);
            MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("GetReward", "Click", _reward.Description);
        }

        private void SetItemsWidth()
        {
            // Converts the screen width into UI units and splits it, less 60, across the table
            // columns. At 1080 units with 2 columns each item is 510. Integer division drops any
            // remainder.
            int currentWidthPx = Mathf.RoundToInt(UIRoot.GetPixelSizeAdjustment(gameObject) * Screen.width);
            int itemWidth = (currentWidthPx - WidthOffset) / _itemsTable.columns;
            foreach (RewardCenterItem item in _itemsPool)
            {
                item.SetWidth(itemWidth);
            }
        }

        private string ParseRewardDescription(string description)
        {
            // Reads the description as key;value;eventId. Missing parts stay empty strings.
            string[] parameters = description.Split(new[] { DescriptionSeparator }, StringSplitOptions.None);
            string localeKey = string.Empty;
            string keyParameter = string.Empty;
            string eventIdParameter = string.Empty;
            string eventName = string.Empty;
            
            if (parameters.Length > 0)
            {
                localeKey = parameters[0];
            }

            if (parameters.Length > 1)
            {
                keyParameter = parameters[1];
            }
            if (parameters.Length > 2)
            {
                eventIdParameter = parameters[2];
            }

            // A description whose first part is not a known locale key is shown unchanged,
            // separators included.
            if(!QUATELOR.Localization.NLocaleSystem.HasString(localeKey))
            {
                return description;
            }
            
            string template = QUATELOR.Localization.NLocaleSystem.GetString(localeKey);
            // A failed parse leaves the value as 0, and the event lookup then uses id 0.
            int.TryParse(keyParameter, out int value);
            int.TryParse(eventIdParameter, out int eventParamsID);
            EventParams eventLadderParams = EventsParams.Instance.GetEventParams(eventParamsID);
            if (eventLadderParams != null)
            {
                eventName = CommonUIHelpers.GetEventTitle(eventLadderParams.Type);
            }

            // The template receives the numeric value as {0} and the event title as {1}. The title
            // stays empty when no event parameters were found.
            return string.Format(template, value, eventName);
        }
    }
}
