/*
 * Pooled list entry that shows one LeagueRewardInfo: Setup hands it to the icon widget, ItemInfo
 * reads it back, and Deactivate resets the icon when the entry goes back to the pool.
 */
using QUATELOR.Common.Pools;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UnityEngine;

namespace UI.NScreens.LeagueRewardSubScreen
{
	public class LeagueRewardItem : MonoBehaviour, IWidgetPoolable
	{
        public UIDragScrollView[] DragScrollViews;
		[SerializeField] private ItemIconWidget _itemIcon;

		public LeagueRewardInfo ItemInfo
		{
			get { return _itemIcon.ItemInfo; }
		}

		public void Setup(LeagueRewardInfo rewardInfo)
		{
			_itemIcon.Setup(rewardInfo, false, false);
		}

		public void Initialize() { }
		public void Deinitialize() { }
		public void Deactivate()
		{
			_itemIcon.Reset();
		}
	}
}
