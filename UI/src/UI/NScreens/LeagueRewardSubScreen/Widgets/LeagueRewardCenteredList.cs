/*
 * Lays out the rewards of one league level in up to two table rows over a sized background. Setup
 * builds the reward list and sets the background height at once, but stores the width for later.
 * It then activates pooled entries, parents them under the top or bottom table, and flags a
 * reposition. LateUpdate performs the table reposition and applies the background width once for
 * each Setup.
 */
using SA.Shared.Logic.Storable.Planet;
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Widgets.Tables;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen.Widgets
{
	public class LeagueRewardCenteredList : MonoBehaviour
	{
        [SerializeField] private GameObject _rewardItemPrefab;
		[SerializeField] private NTable _topRewardsTable;
		[SerializeField] private NTable _bottomRewardsTable;
		[SerializeField] private UIWidget _backgroundContent;
		[SerializeField] private UISprite _backgroundSprite;

		[SerializeField] private int _baseBackgroundHeight;
		[SerializeField] private int _additionalRowHeight;
		[SerializeField] private int _backgroundPadding;

		[SerializeField] private List<LeagueRewardItem> _items;

		private int _backgroundSpriteWidth;
		private bool _needReposition;

		public void Setup(LeagueType leagueType, LeagueLevel leagueLevel)
		{
            // The level reward always comes first, followed by the items of the first chest in the
            // league's reward config. Without a chest, only the level reward shows.
            List<LeagueRewardInfo> rewardInfos = new List<LeagueRewardInfo>
            {
                new LeagueLevelRewardInfo(leagueLevel)
            };

            var leagueConfig = LeagueHelper.GetLeagueParams(leagueType, leagueLevel);
            var chestItem =
                (CustomChestItemInfo) leagueConfig.Reward.FirstOrDefault(item => item is CustomChestItemInfo);

            if (chestItem != null)
            {
                rewardInfos.AddRange(chestItem.Items
                    .Select(i => new LeagueItemRewardInfo(i))
                    .Cast<LeagueRewardInfo>());
            }

            int maxItemsInRow = _topRewardsTable.columns;
			// With 4 columns and 7 rewards, rows = ceil(7/4) = 2 and height = base + 1 *
			// additional row height. A single row keeps the base height.
			int numberOfRows = Mathf.CeilToInt((float)rewardInfos.Count / maxItemsInRow);
			int backgroundHeight = _baseBackgroundHeight + (numberOfRows - 1) * _additionalRowHeight;

			_backgroundContent.height = backgroundHeight;
			_backgroundSpriteWidth = GetBackgroundWidth(rewardInfos.Count, maxItemsInRow);

			DisableItems();
			CreateRewardItems(rewardInfos, maxItemsInRow);

			_bottomRewardsTable.gameObject.SetActive(numberOfRows > 1);
			_needReposition = true;
		}

		/// <summary>
		/// The width covers at most one full row. For 2 items of width 100, padding.x 10 and
		/// background padding 20, the result is 200 + 10 * 2 * 3 + 20 = 280.
		/// </summary>
		private int GetBackgroundWidth(int questCount, int maxRowCount)
		{
			int rewardItemWidth = _rewardItemPrefab.GetComponent<UIWidget>().width;
			
			int itemsCount = Mathf.Min(questCount, maxRowCount);
			int itemsWidth = itemsCount * rewardItemWidth;
			int itemsPadding = (int)_topRewardsTable.padding.x * 2 * (itemsCount + 1) + _backgroundPadding;

			return itemsWidth + itemsPadding;
		}

		/// <summary>
		/// The first maxItemsInRow rewards go to the top table and all later ones to the bottom
		/// table, however many rows there are.
		/// </summary>
		private void CreateRewardItems(List<LeagueRewardInfo> rewardInfos, int maxItemsInRow)
		{
			for (int i = 0; i < rewardInfos.Count; i++)
			{
				var rewardInfo = rewardInfos[i];
				var rewardItem = GetItem(i);

                rewardItem.gameObject.SetActive(true);
                rewardItem.Setup(rewardInfo);
                rewardItem.transform.parent = i < maxItemsInRow ? _topRewardsTable.transform : _bottomRewardsTable.transform;
			}
		}

		private void DisableItems()
		{
			foreach (var item in _items)
			{
				item.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Grows the pool to index + 1 entries when needed: with 3 entries and index 5, the loop
		/// adds 3. New entries start inactive, and the caller activates them.
		/// </summary>
		private LeagueRewardItem GetItem(int index)
		{
			for (int i = 0; i < index - _items.Count + 1; i++)
			{
				var newItem = Instantiate(_rewardItemPrefab, transform);

				var script = newItem.GetComponent<LeagueRewardItem>();
				script.gameObject.SetActive(false);
				_items.Add(script);
			}

			return _items[index];
		}

		/// <summary>
		/// Repositioning waits until LateUpdate, so the tables lay out after the entries were
		/// reparented in Setup. The flag makes this run once for each Setup.
		/// </summary>
		private void LateUpdate()
		{
			if (_needReposition)
			{
				_needReposition = false;
				_topRewardsTable.Reposition();
				_bottomRewardsTable.Reposition();

				_backgroundSprite.width = _backgroundSpriteWidth;
			}
		}
	}
}
