/*
 * Base row for showing an item stack in shop, inventory or context-use mode. UpdateView refreshes
 * the count labels, the icon, a view state chosen by mode, count and item type, the cost, the
 * title and the divider. OnEnable refreshes at once and hooks the buy and apply buttons. The click
 * handlers only set NeedUpdateView, for subclasses to act on. StateManager is assigned by
 * subclasses before UpdateView needs it.
 */
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NShopScreen;
using UI.NWidgets.V2;
using UnityEngine;
using static VSM_Container.Managers;

namespace QUATELOR.Common
{
	public class NBaseItemListItem : MonoBehaviour
	{
		[SerializeField]
		private ItemIconWidget _itemIcon;

		public WidgetButtonPremium ButtonBuy;
		public QUATELOR.Widgets.Buttons.NLocalizedButton ButtonApply;
		public UILabel LabelItemTitle;
		public UILabel LabelCountNone;
		public UILabel LabelCount;
		public Transform ItemView;
		public GameObject Content;
		public GameObject Divider;

		protected const int MaxIconSize = 96;

		protected ViewStateControllerWithPresetup StateManager;

		private LeagueItemRewardInfo _itemInfo;

		private EventDelegate _applyDelegate;

		protected enum ItemModeType
		{
			Shop = 0,
			Inventory = 1,
			ContextUse = 2
		}

		protected ItemModeType ItemMode;
		protected bool NeedUpdateView;
		protected ItemStack ItemStack;
		protected bool IsLast;

		protected void UpdateView()
		{
			if (null == ItemStack)
			{
				return;
			}

			// A count of zero shows the "none" label instead of the count label. The count text is
			// written only in branches where items remain.
			bool haveMore = ItemStack.Count > 0;
			LabelCount.gameObject.SetActive(haveMore);
			LabelCountNone.gameObject.SetActive(!haveMore);

			// The icon is rebuilt only when the item id changes, or after OnDisable cleared the
			// cached info. A count change for the same id leaves the existing icon as it is.
			if (null == _itemInfo || _itemInfo.ItemId != ItemStack.Params.Id)
			{
				_itemInfo = new LeagueItemRewardInfo(ItemStack.Params, ItemStack.Count);
				_itemIcon.Setup(_itemInfo);
			}

			switch (ItemMode)
			{
				// Shop mode: with stock, boosts get the buy-but-not-usable state and other items
				// get buy-or-use; with none, the row gets plain buy. The cost is set in every shop
				// case.
				case ItemModeType.Shop:
					if (haveMore)
					{
						if (ItemStack.Params.Type == ItemParams.ItemType.Boost)
						{
							StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_BuyNotUsable.ToString(), 0F, DG.Tweening.Ease.Flash, false);
							LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + ItemStack.Count;
						}
						else
						{
							StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_BuyOrUse.ToString(), 0F, DG.Tweening.Ease.Flash, false);
							LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + ItemStack.Count;
						}
					}
					else
					{
						StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_Buy.ToString(), 0F, DG.Tweening.Ease.Flash, false);
					}
					ButtonBuy.SetCost(UI.Helpers.CommonUIHelpers.GetItemCost(ItemStack.Params).ToString());
					break;

				// Inventory mode picks the state by type alone: boosts are not usable and
				// everything else is usable, whatever the count.
				case ItemModeType.Inventory:
					if (ItemStack.Params.Type != ItemParams.ItemType.Boost)
					{
						StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_Use.ToString(), 0F, DG.Tweening.Ease.Flash, false);
					}
					else
					{
						StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_NotUsable.ToString(), 0F, DG.Tweening.Ease.Flash, false);
					}
					if (haveMore)
					{
						LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + ItemStack.Count;
					}
					break;

				// Context mode: with stock the row offers use. With none it offers buy-and-use at
				// the item's cost, and an item that is not a shop item hides the whole row
				// instead.
				case ItemModeType.ContextUse:
					if (haveMore)
					{
						StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_Use.ToString(), 0F, DG.Tweening.Ease.Flash, false);
						LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + ItemStack.Count;
					}
					else
					{
						StateManager.SwitchIntoState(VSM_Manager_ShopListItem.ToString(), VSM_Container.VSM_Manager_ShopListItem.State_ShopListItem_BuyAndUseNow.ToString(), 0F, DG.Tweening.Ease.Flash, false);
						ButtonBuy.SetCost(UI.Helpers.CommonUIHelpers.GetItemCost(ItemStack.Params).ToString());
						if (!ItemStack.Params.IsShopItem)
						{
							gameObject.SetActive(false);
						}
					}
					break;
			}

			LabelItemTitle.text = NItemsLocalizationHelper.GetItemName(ItemStack.Params);
			// The divider is hidden only on the last row.
			Divider.SetActive(!IsLast);
		}

		/// <summary>
		/// Subclasses override these handlers to act, then call base so a refresh is flagged.
		/// </summary>
		protected virtual void ApplyClickHandle()
		{
			NeedUpdateView = true;
		}

		protected virtual void BuyClickHandle()
		{
			NeedUpdateView = true;
		}

		private void OnEnable()
		{
			UpdateView();
			NeedUpdateView = false;
			// Removing before adding, plus the cached delegate with a Contains check, keeps one
			// handler per button across repeated enables.
			ButtonBuy.OnButtonClickAction -= BuyClickHandle;
			ButtonBuy.OnButtonClickAction += BuyClickHandle;
			if (null == _applyDelegate)
			{
				_applyDelegate = new EventDelegate(ApplyClickHandle);
			}
			if (!ButtonApply.onClick.Contains(_applyDelegate))
			{
				ButtonApply.onClick.Add(_applyDelegate);
			}
		}

		/// <summary>
		/// Clearing the cached info forces the icon to be set up again on the next UpdateView.
		/// </summary>
		private void OnDisable()
		{
			_itemInfo = null;
		}

	}
}
