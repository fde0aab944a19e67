/*
 * Row widget for one ItemStack in either the shop list or the inventory list. Init stores the
 * stack and raises _needUpdateView. Unity's Update then uses that flag to redraw the row and icon,
 * and after a short frame countdown it copies the stack's highlight flag to the navigation
 * highlight. The buy and apply handlers pass the OnChange event to InventoryHelper; its Refresh
 * handler reloads the count and schedules another redraw. OnEnable attaches the button handlers,
 * and OnDisable removes the premium handler and clears the highlight and icon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Helpers;
using Core;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.LeagueScreen.Model;
using UI.NWidgets.V2;
using UnityEngine;
using static VSM_Container;

namespace UI.NScreens.NShopScreen
{
	public class NShopItem : MonoBehaviour
	{
		public WidgetButtonPremium ButtonPremium;

		public UILabel LabelItemNotificator;

		public NLocalizedButton ButtonApply;

		public LeagueRewardItem RewardItem;

		public UIButton ButtonNotificator;

		public UILabel LabelItemTitle;

		public UILabel LabelCountNone;

		public UILabel LabelCount;

		public Transform ItemView;

		public GameObject Content;

		public GameObject Divider;

		/// <summary>
		/// Number of frames Update waits after Init or OnEnable before applying the stored
		/// highlight.
		/// </summary>
		private const int HighlightPostponeFrames = 3;

		private ViewStateControllerShopListItem _stateManager;

		private LeagueItemRewardInfo _itemRewardInfo;

		private EventDelegate _notificatorDelegate;

		private EventDelegate _applyDelegate;

		private ShopScreenView _superView;

		private ItemStack _itemStack;

		private int _highlightPostponeFrames;

		private bool _needUpdateView;

		/// <summary>
		/// Set by the buy and direct-apply paths so the next buy-state switch animates over 0.5s
		/// with OutExpo. It is cleared after the BuyOrUse or Buy switch.
		/// </summary>
		private bool _needAnimation;

		private bool _isHighlighted;

		/// <summary>
		/// Shop rows show buy states and a cost; inventory rows show use states.
		/// </summary>
		private bool _isShopItem;

		/// <summary>
		/// Id of the item currently shown in RewardItem. Setting it to empty forces a rebuild on
		/// the next SetupItemIcon.
		/// </summary>
		private string _itemId;

		private bool _isLast;

		/// <summary>
		/// Finds the parent ShopScreenView on first use and caches it.
		/// </summary>
		private ShopScreenView SuperView => _superView ?? (_superView = NGUIExtensionMethods.GetComponentInParent<ShopScreenView>(this, true));

		/// <summary>
		/// Passed to the InventoryHelper buy and apply calls. Init subscribes Refresh with
		/// remove-then-add so it is never attached twice.
		/// </summary>
		private event Action<bool> OnChange;

		public bool IsHighlighted
		{
			get
			{
				return _isHighlighted;
			}
			set
			{
				// Does nothing when the value is unchanged. Turning it off removes whatever
				// element is currently highlighted.
				if (_isHighlighted == value)
				{
					return;
				}
				UINavigationSystem navigationSystem = QUATELORSystem.Instance.NavigationSystem;
				if (value)
				{
					navigationSystem.HighlightElement(new ButtonTarget(ButtonPremium.Button, null), false);
				}
				else
				{
					UINavigationSystemHelper.RemoveHighlight(navigationSystem.HighlightedElement);
				}
				_isHighlighted = value;
			}
		}

		public void Init(ItemStack itemStack, bool isShopItem, bool isLast = false)
		{
			bool hasItem = itemStack != null;
			_stateManager = Content.GetComponent<ViewStateControllerShopListItem>();
			// A null stack hides the content and stops redraws, but the previous _itemStack stays
			// stored.
			if (!hasItem)
			{
				Content.SetActive(false);
				_needUpdateView = false;
			}
			else
			{
				Content.SetActive(true);
				_itemStack = itemStack;
				_isShopItem = isShopItem;
				_isLast = isLast;
				_needUpdateView = true;
				IsHighlighted = false;
				_highlightPostponeFrames = HighlightPostponeFrames;
			}
			OnChange -= Refresh;
			OnChange += Refresh;
			ButtonNotificator.gameObject.SetActive(false);
			// Updates the apply/notificator buttons one frame later.
			MainApplication.Instance.CoroutineManager.StartCoroutine(this, UpdateItem(), null);
		}

		public void UpdateView()
		{
			if (_itemStack == null)
			{
				return;
			}
			bool hasItems = _itemStack.Count > 0;
			ItemParams itemParams = _itemStack.Params;
			// Parts and tokens cannot be used, so their rows never show a use action.
			bool isNotUsable = itemParams.Type == ItemParams.ItemType.Part || itemParams.Type == ItemParams.ItemType.Token;
			string manager = Managers.VSM_Manager_ShopListItem.ToString();
			float duration = _needAnimation ? 0.5f : 0f;
			Ease ease = _needAnimation ? Ease.OutExpo : Ease.Flash;
			if (!_isShopItem)
			{
				// Inventory rows switch instantly, and the count label is set only when count is
				// above 0.
				_stateManager.SwitchIntoState(manager, isNotUsable ? VSM_Manager_ShopListItem.State_ShopListItem_NotUsable.ToString() : VSM_Manager_ShopListItem.State_ShopListItem_Use.ToString(), 0f, Ease.Flash, false);
				if (hasItems)
				{
					LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + _itemStack.Count;
				}
			}
			else
			{
				// Shop rows with owned usable items get BuyOrUse; owned unusable items get
				// BuyNotUsable, which is never animated; unowned items get Buy.
				if (hasItems)
				{
					if (isNotUsable)
					{
						_stateManager.SwitchIntoState(manager, VSM_Manager_ShopListItem.State_ShopListItem_BuyNotUsable.ToString(), 0f, Ease.Flash, false);
					}
					else
					{
						_stateManager.SwitchIntoState(manager, VSM_Manager_ShopListItem.State_ShopListItem_BuyOrUse.ToString(), duration, ease, false);
						_needAnimation = false;
					}
				}
				else
				{
					_stateManager.SwitchIntoState(manager, VSM_Manager_ShopListItem.State_ShopListItem_Buy.ToString(), duration, ease, false);
					_needAnimation = false;
				}
				LabelCount.text = NLocaleSystem.GetString("Common_ItemsHave") + _itemStack.Count;
				ButtonPremium.SetCost(_itemStack.Params.Cost);
			}
			Divider.SetActive(!_isLast);
			// Custom chest stacks take their title with reason and return before
			// TryDisplayButtonApply; the UpdateItem coroutine sets those buttons instead.
			CustomItemStack customItemStack = _itemStack as CustomItemStack;
			if (customItemStack != null)
			{
				CustomChestItem chest = customItemStack.CustomItem as CustomChestItem;
				if (chest != null)
				{
					TitleAndDescription titleAndDescription = CommonUIHelpers.GetTitleAndDescription(chest);
					LabelItemTitle.text = titleAndDescription.TitleWithReason;
					return;
				}
			}
			LabelItemTitle.text = NItemsLocalizationHelper.GetItemName(_itemStack.Params);
			TryDisplayButtonApply();
		}

		public void ApplyClickHandle()
		{
			// When usage is blocked by aggression, nothing happens.
			if (UserHelper.UsageBlockedByAggression(_itemStack.Params.Type, _itemStack.Params.BuffType))
			{
				return;
			}
			// When either helper returns true, ApplyItem is passed to it as a callback instead of
			// being called here. Only this direct path sets _needAnimation.
			if (!InventoryHelper.IsAlreadyHavingBuffAndShowDialog(_itemStack.Params, ApplyItem, null) && !InventoryHelper.IsPvpFlightsExistsAndShowDialog(_itemStack.Params, ApplyItem, null))
			{
				_needAnimation = true;
				ApplyItem();
			}
		}

		/// <summary>
		/// Acts only on custom chest stacks that already have reward info from SetupItemIcon. The
		/// info is converted back into a chest and shown on the LeagueReward screen.
		/// </summary>
		public void NotificatorClickHandler()
		{
			CustomItemStack customItemStack = _itemStack as CustomItemStack;
			CustomChestItem chest = (customItemStack == null ? null : customItemStack.CustomItem) as CustomChestItem;
			if (chest == null)
			{
				return;
			}
			if (_itemRewardInfo == null)
			{
				return;
			}
			ItemInfo itemInfo = _itemRewardInfo.GetItemInfoIfPossible();
			CustomChestItem rewardChest = (CustomChestItem)InventoryHelper.ConvertToItem(itemInfo);
			QUATELORSystem.Instance.ShowScreen(ScreenType.LeagueReward, new LeagueRewardSubScreenParameters(rewardChest));
		}

		public void BuyClickHandle()
		{
			_needAnimation = true;
			// Highlight is cleared and the parent is notified only when the purchase call returns
			// true and this row was highlighted.
			if (InventoryHelper.BuyItem(_itemStack.Params, OnChange) && IsHighlighted)
			{
				IsHighlighted = false;
				_itemStack.IsHighlighted = false;
				SuperView.HighlightedItemPurchased();
			}
		}

		private void Refresh(bool needToRefresh)
		{
			// Ignores false notifications and rows without a stack.
			if (!needToRefresh || _itemStack == null)
			{
				return;
			}
			if (_isShopItem)
			{
				// Resource items read their count from the shop resource stack; all other items
				// read from the general item stack.
				ItemStack realStack = _itemStack.Params.Type == ItemParams.ItemType.Resource ? InventoryHelper.GetRealShopResourceItemStack(_itemStack.Params, true) : InventoryHelper.GetRealItemStack(_itemStack.Params);
				_itemStack.Count = realStack.Count;
			}
			else
			{
				// In the inventory, a stack that is missing or emptied makes the parent rebuild
				// the whole list. Otherwise the row redraws at once.
				ItemStack realStack = _itemStack.Params.Type == ItemParams.ItemType.Resource ? InventoryHelper.GetUserRealResourceItemStack(_itemStack.Params, true) : InventoryHelper.GetRealItemStack(_itemStack.Params);
				if (realStack != null)
				{
					_itemStack.Count = realStack.Count;
				}
				else
				{
					_itemStack = null;
				}
				if (_itemStack != null && _itemStack.Count > 0)
				{
					UpdateView();
				}
				else
				{
					SuperView.ForceRefresh(null);
				}
			}
			_needUpdateView = true;
		}

		private void ApplyItem()
		{
			ItemParams itemParams = _itemStack.Params;
			// Chests and nickname changes open their own screens. Other items go through
			// InventoryHelper.ApplyItem, and the trail effect starting from ItemView plays only
			// when that returns true.
			if (itemParams.Type == ItemParams.ItemType.Chest)
			{
				ApplyChest(itemParams);
				return;
			}
			if (itemParams.Type == ItemParams.ItemType.NicknameChange)
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.NicknameChange, new SubwindowChangeNameScreenParams { IsItemUsed = true });
				return;
			}
			if (!InventoryHelper.ApplyItem(itemParams, OnChange))
			{
				return;
			}
			QUATELORSystem.Instance.TrailEffectSystem.Play(itemParams, ItemView, 10, false);
		}

		/// <summary>
		/// A chest missing from the inventory is logged and ignored. Otherwise the reward screen
		/// opens only if CanOpenChest passes its check with true.
		/// </summary>
		private void ApplyChest(ItemParams itemParams)
		{
			CustomChestItem chest = InventoryHelper.GetChest(itemParams.Id);
			if (chest == null)
			{
				uLogger.LogWarning("Warning! Chest item with id was not found in the inventory while it was supposed to: " + itemParams.Id);
				return;
			}
			if (InventoryHelper.CanOpenChest(chest, true))
			{
				QUATELORSystem.Instance.ShowScreen(ScreenType.LeagueGetReward, new LeagueRewardSubScreenParameters(chest));
			}
		}

		/// <summary>
		/// Redraws immediately and clears the flag so Update does not redraw again. The click
		/// delegates are created once and added only if absent, so repeated enables do not stack
		/// handlers. The premium handler is removed again in OnDisable.
		/// </summary>
		private void OnEnable()
		{
			UpdateView();
			SetupItemIcon();
			_needUpdateView = false;
			ButtonPremium.OnButtonClickAction += BuyClickHandle;
			if (_applyDelegate == null)
			{
				_applyDelegate = new EventDelegate(ApplyClickHandle);
			}
			ButtonApply.gameObject.SetActive(true);
			if (!ButtonApply.onClick.Contains(_applyDelegate))
			{
				ButtonApply.onClick.Add(_applyDelegate);
			}
			if (_notificatorDelegate == null)
			{
				_notificatorDelegate = new EventDelegate(NotificatorClickHandler);
			}
			if (!ButtonNotificator.onClick.Contains(_notificatorDelegate))
			{
				ButtonNotificator.onClick.Add(_notificatorDelegate);
			}
			_highlightPostponeFrames = HighlightPostponeFrames;
			MainApplication.Instance.CoroutineManager.StartCoroutine(this, UpdateItem(), null);
		}

		/// <summary>
		/// Waits one frame before updating the buttons.
		/// </summary>
		private IEnumerator UpdateItem()
		{
			yield return null;
			TryDisplayButtonApply();
		}

		/// <summary>
		/// Defaults to showing the apply button. Only a chest that exists but cannot yet be opened
		/// swaps to the notificator, which shows the display form of the required rank.
		/// </summary>
		private void TryDisplayButtonApply()
		{
			ButtonApply.gameObject.SetActive(true);
			ButtonNotificator.gameObject.SetActive(false);
			if (_itemStack == null || _itemStack.Params.Type != ItemParams.ItemType.Chest)
			{
				return;
			}
			ItemParams itemParams = _itemStack.Params;
			CustomChestItem chest = InventoryHelper.GetChest(itemParams.Id);
			if (chest == null)
			{
				return;
			}
			if (InventoryHelper.CanOpenChest(chest, false))
			{
				return;
			}
			int requiredRank = LeagueHelper.GetRequiredChestRank(chest);
			int displayRank = LeagueHelper.GetDisplayRank(requiredRank);
			ButtonApply.gameObject.SetActive(false);
			ButtonNotificator.gameObject.SetActive(true);
			LabelItemNotificator.text = NLocaleSystem.GetString("shopscreen_chest_locked_short_description", new object[] { displayRank });
		}

		private void Update()
		{
			// The countdown reaches 0 only once per Init or OnEnable, so the highlight is copied
			// from the stack exactly once.
			if (_highlightPostponeFrames > 0)
			{
				_highlightPostponeFrames--;
				if (_highlightPostponeFrames == 0)
				{
					IsHighlighted = _itemStack != null && _itemStack.IsHighlighted;
				}
			}
			if (!_needUpdateView)
			{
				return;
			}
			UpdateView();
			SetupItemIcon();
			_needUpdateView = false;
			LabelCountNone.gameObject.SetActive(false);
		}

		private void SetupItemIcon()
		{
			if (_itemStack == null)
			{
				return;
			}
			// Reward info is rebuilt on every call with the current count. RewardItem is set up
			// again only when the item id changes.
			_itemRewardInfo = new LeagueItemRewardInfo(_itemStack.Params, _itemStack.Count);
			if (_itemId == _itemStack.Params.Id)
			{
				return;
			}
			_itemId = _itemStack.Params.Id;
			RewardItem.Deactivate();
			RewardItem.Setup(_itemRewardInfo);
		}

		private void OnDisable()
		{
			ButtonPremium.OnButtonClickAction -= BuyClickHandle;
			IsHighlighted = false;
			RewardItem.Deactivate();
			_itemRewardInfo = null;
			_itemId = string.Empty;
		}
	}
}
