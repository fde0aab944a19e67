/*
 * Builds and animates the grid of rewards shown for an opened chest. Setup turns the chest into a
 * list of reward infos, fills a pool of RewardItemFxContainer objects from that list and sizes the
 * widget. The list puts a league-level entry first for personal league chests, then one entry per
 * chest item. LateUpdate then lays the table out once. DeployItems reveals the items, either all
 * at once or one by one with teleport effects, and CollectItems hides them in reverse order; the
 * coroutine paths raise ItemsDeployed and ItemsCollected when they finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Client.Helpers;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic.Items;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.LeagueScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardScreen
{
	public class LeagueRewardList : MonoBehaviour
	{
		[SerializeField]
		private GameObject _rewardItemPrefab;

		[SerializeField]
		private NTable _rewardsTable;

		[SerializeField]
		private NScrollView _scrollView;

		[SerializeField]
		private Transform _fxBackPanel;

		[SerializeField]
		private Transform _fxForePanel;

		[SerializeField]
		private RewardItemFxPanel _itemFxPanel;

		[SerializeField]
		private UIWidget _chestFxOrigin;

		[SerializeField]
		private GameObject _teleportFxPrefab;

		[SerializeField]
		private GameObject _chestFxPrefab;

		/// <summary>
		/// Delay between items during deploy and collect; Setup copies it into
		/// _permanentShowDelayPerItem so that SkipAnimations can zero the working copy while this
		/// value stays intact.
		/// </summary>
		[SerializeField]
		private float _showDelayPerItem;

		/// <summary>
		/// Height for one row; each extra row adds _rowHeight and the total is capped by
		/// _maxHeight, as computed in SetWidgetHeight.
		/// </summary>
		[SerializeField]
		private int _defaultHeight;

		[SerializeField]
		private int _rowHeight;

		[SerializeField]
		private int _maxHeight;

		/// <summary>
		/// Pool of item containers; it only grows, and items past the current reward count stay
		/// deactivated.
		/// </summary>
		private List<RewardItemFxContainer> _items;

		/// <summary>
		/// Set by SetupInternal so that the table layout and the scroll view refresh happen once,
		/// in the next LateUpdate.
		/// </summary>
		private bool _needReposition;

		private bool _deployInstant;

		private float _permanentShowDelayPerItem;

		/// <summary>
		/// Both events start with an empty delegate so they can be raised without a null check when
		/// nobody subscribes.
		/// </summary>
		public event Action ItemsDeployed = delegate
		{
		};

		public event Action ItemsCollected = delegate
		{
		};

		public void Setup(CustomChestItem chest, bool deployInstant)
		{
			// Corporate chests map to the corporation league, all others to the personal league.
			LeagueType leagueType = ((!chest.IsCorporate) ? LeagueType.Personal : LeagueType.Corporation);
			_permanentShowDelayPerItem = _showDelayPerItem;
			SetupInternal(leagueType, InventoryHelper.GetLeague(chest), chest, deployInstant);
		}

		private void SetupInternal(LeagueType leagueType, LeagueLevel leagueLevel, CustomChestItem chest, bool deployInstant)
		{
			_deployInstant = deployInstant;
			List<LeagueRewardInfo> list = new List<LeagueRewardInfo>();
			InventoryHelper.ChestType chestType = InventoryHelper.GetChestType(chest);
			// Only a personal league chest gets the extra league-level entry, and it is added
			// first so it takes the first slot.
			if (chestType == InventoryHelper.ChestType.League && leagueType == LeagueType.Personal)
			{
				list.Add(new LeagueLevelRewardInfo(leagueLevel));
			}
			if (chest != null)
			{
				list.AddRange(from i in chest.Items
					select new LeagueItemRewardInfo(i) into i
					select (LeagueRewardInfo)i);
			}
			if (_items == null)
			{
				_items = new List<RewardItemFxContainer>();
			}
			// The whole pool is deactivated before reuse so that slots left over from a larger
			// earlier reward set don't stay visible.
			DisableItems();
			CreateRewardItems(list);
			SetWidgetHeight(list.Count);
			_needReposition = true;
		}

		public void DeployItems()
		{
			// The instant path shows every pooled item at full alpha at once, with no effects and
			// no ItemsDeployed event; only the coroutine raises that event.
			if (_deployInstant)
			{
				_items.ForEach(delegate(RewardItemFxContainer i)
				{
					i.Show(true);
				});
			}
			else
			{
				StartCoroutine(DeployItemsCoroutine());
			}
		}

		public void CollectItems()
		{
			StartCoroutine(CollectItemsCoroutine());
		}

		public int GetVerticalOffset()
		{
			int height = GetComponent<UIWidget>().height;
			// Half the unused height, using integer division: with _maxHeight 600 and a height of
			// 401 the offset is 99.
			return (_maxHeight - height) / 2;
		}

		public void SkipAnimations()
		{
			// The coroutines read this field before each wait, so zeroing it also speeds up a
			// deploy or collect that is already running.
			_permanentShowDelayPerItem = 0f;
		}

		private IEnumerator DeployItemsCoroutine()
		{
			for (int i = 0; i < _items.Count; i++)
			{
				RewardItemFxContainer item = _items[i];
				// Items already shown are skipped with no effects and no wait.
				if (!item.IsItemShown)
				{
					item.Show();
					GameObject backFxObject = UnityEngine.Object.Instantiate(_teleportFxPrefab, _fxBackPanel);
					ItemTeleportFx backFx = backFxObject.GetComponent<ItemTeleportFx>();
					backFx.PlayAt(item.transform, true);
					GameObject foreFxObject = UnityEngine.Object.Instantiate(_teleportFxPrefab, _fxForePanel);
					ItemTeleportFx foreFx = foreFxObject.GetComponent<ItemTeleportFx>();
					foreFx.PlayAt(item.transform, false);
					// Random x offset in [-width, width] along the origin's local x axis, so each
					// chest effect starts at a different point of the origin widget; for example,
					// a value of 0.75 and a width of 100 give x = 50.
					Vector3 chestFxLocalPos = (UnityEngine.Random.value * 2f - 1f) * _chestFxOrigin.width * Vector3.right;
					Vector3 chestFxWorldPos = _chestFxOrigin.transform.TransformPoint(chestFxLocalPos);
					GameObject chestFxObject = UnityEngine.Object.Instantiate(_chestFxPrefab, _fxForePanel);
					ItemTeleportFx chestFx = chestFxObject.GetComponent<ItemTeleportFx>();
					chestFx.PlayAt(chestFxWorldPos, true);
					yield return new WaitForSeconds(_permanentShowDelayPerItem);
				}
			}
			this.ItemsDeployed();
		}

		private IEnumerator CollectItemsCoroutine()
		{
			// Collect walks the pool from last to first, so items leave in the reverse of their
			// deploy order.
			for (int i = _items.Count - 1; i >= 0; i--)
			{
				RewardItemFxContainer item = _items[i];
				item.Hide();
				yield return new WaitForSeconds(_permanentShowDelayPerItem);
			}
			// One extra delay follows the last item before ItemsCollected is raised.
			yield return new WaitForSeconds(_permanentShowDelayPerItem);
			this.ItemsCollected();
		}

		private void SetWidgetHeight(int infosCount)
		{
			UIWidget widget = GetComponent<UIWidget>();
			// Rows are rounded up: 7 rewards in a 3-column table give 3 rows, so height =
			// _defaultHeight + 2 * _rowHeight, then clamped to [0, _maxHeight]. Zero rewards give
			// zero rows and keep the default height.
			int rowCount = Mathf.CeilToInt((float)infosCount / _rewardsTable.columns);
			int height = _defaultHeight;
			if (rowCount > 1)
			{
				height += _rowHeight * (rowCount - 1);
			}
			height = Mathf.Clamp(height, 0, _maxHeight);
			widget.height = height;
		}

		private void CreateRewardItems(List<LeagueRewardInfo> rewardInfos)
		{
			for (int i = 0; i < rewardInfos.Count; i++)
			{
				LeagueRewardInfo rewardInfo = rewardInfos[i];
				RewardItemFxContainer item = GetItem(i);
				item.gameObject.SetActive(true);
				item.Setup(rewardInfo, _itemFxPanel);
				// Parenting the item under the table makes it part of the layout that Reposition
				// applies in LateUpdate.
				item.transform.parent = _rewardsTable.transform;
			}
		}

		private void DisableItems()
		{
			foreach (RewardItemFxContainer item in _items)
			{
				item.gameObject.SetActive(false);
			}
		}

		private RewardItemFxContainer GetItem(int index)
		{
			// Creates just enough new items for index to exist: with 2 pooled and index 3 the loop
			// runs twice. When index is already in range the bound is zero or negative and nothing
			// is created.
			for (int i = 0; i < index - _items.Count + 1; i++)
			{
				GameObject itemObject = UnityEngine.Object.Instantiate(_rewardItemPrefab, base.transform);
				RewardItemFxContainer item = itemObject.GetComponent<RewardItemFxContainer>();
				item.gameObject.SetActive(false);
				_items.Add(item);
			}
			return _items[index];
		}

		private void LateUpdate()
		{
			if (_needReposition)
			{
				// The flag is cleared first, and the table is repositioned before the scroll view
				// is refreshed, so the refresh follows the layout change.
				_needReposition = false;
				_rewardsTable.Reposition();
				_scrollView.OnContentRefreshed();
			}
		}
	}
}
