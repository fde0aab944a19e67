/*
 * Client-side helpers for the player's inventory and shop items. Apply, buy and use calls resolve
 * an item to the user's owned stack, or to the shop pack of the same size for resource packs, and
 * then queue a command on GameClient.Instance.Commander; the outcome reaches the caller only
 * through the callback. Listing methods merge user items, custom items and shop entries into
 * ItemStack lists, and resource packs are grouped by resource type and amount. Chest checks work
 * out a lock state and can show a locked dialog. Every method reads live state from
 * GameClient.Instance.User.Inventory and GameParams.Instance on each call, and nothing is cached
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Core;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using UI;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NScreens.LeagueScreen.Model;
using UI.NScreens.NShopScreen;
using Type = SA.Shared.Logic.Storable.UserLogic.Resources.Type;
using Debug = UnityEngine.Debug;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using DialogYesNo = UI.NDialogs.DialogYesNo;
using DialogMessage = UI.NDialogs.DialogMessage;

namespace Client.Helpers
{
	public static class InventoryHelper
	{
		/// <summary>
		/// Bit flags that choose the sources for the listing methods: UserItems = 1,
		/// UserCustomItems = 2, UserAllItems = 3, Shop = 4 and All = 7, so any mix of the three
		/// sources can be requested.
		/// </summary>
		[Flags]
		public enum ItemsFrom
		{
			UserItems = 1 << 0,
			UserCustomItems = 1 << 1,
			UserAllItems = UserItems | UserCustomItems,
			Shop = 1 << 2,
			All = UserAllItems | Shop,
		}

		public enum ChestType
		{
			Unknown,
			League,
			EventMilestone,
		}

		public enum ChestLockState
		{
			Unknown,
			CanBeOpened,
			LockedNoItem,
			LockedTypeSpecific,
		}

		/// <summary>
		/// For a resource item, the params of the user's owned pack of the same size replace the
		/// given params. A true result only means a command was queued, and success or failure
		/// arrives later through callback.
		/// </summary>
		public static bool ApplyItem(ItemParams itemParams, Action<bool> callback = null)
		{
			var resourcePackItem = itemParams.Type == ItemParams.ItemType.Resource ? GetUserRealResourceItemStack(itemParams) : null;
			var itemToUse = resourcePackItem != null ? resourcePackItem.Params : itemParams;

			if (itemToUse == null)
			{
				callback?.Invoke(false);
				return false;
			}
			
			SendApplyItemCmd(itemToUse, callback);
			return true;
		}

		/// <summary>
		/// ApplyShieldCmd is used when the buff type is Shield and ApplyItemCmd for any other item.
		/// The log message is sent as soon as the command is queued, before any result comes back.
		/// </summary>
		private static void SendApplyItemCmd(ItemParams itemParams, Action<bool> callback = null)
		{
			ApplyItemCmd cmd;
			if (itemParams.BuffType == GameParameters.BoostTypes.Shield)
			{
				cmd = new ApplyShieldCmd();
			}
			else
			{
				cmd = new ApplyItemCmd();
			}

			cmd.Id = itemParams.Id;

			GameClient.Instance.Commander.EnqueueCommand(cmd, callback: result =>
			{
				callback?.Invoke(result.Result == ResultCode.Success);
			});

			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(),LogCmdEnum.apply.ToString(), itemParams.Id);
		}

		/// <summary>
		/// Returns false without calling callback when CanBuyItemWithWarning refuses, and in that
		/// case the promo screen may already be open. When the purchase dialog is answered with No,
		/// no command is sent and callback is never invoked.
		/// </summary>
		public static bool BuyItem(ItemParams itemParams, Action<bool> callback = null)
		{
			var resourcePackItem = itemParams.Type == ItemParams.ItemType.Resource ? GetUserRealResourceItemStack(itemParams) : null;

			var itemToUse = resourcePackItem != null ? resourcePackItem.Params : itemParams;

			if (itemToUse == null)
			{
				callback?.Invoke(false);
				return false;
			}
			
			if (CanBuyItemWithWarning(itemToUse) == false)
				return false;
			
			PurchasesHelper.TryPurchase(itemToUse, (
				result =>
				{
					// TryPurchase hands back a generic dialog result, and this cast assumes it is
					// a yes/no result.
					var yesNoDialogResult = (YesNoDialogResult) result;

					if (yesNoDialogResult.YesClicked)
					{
						SendBuyItemCmd(itemToUse, callback);
					}
				}));

			return true;
		}

		private static void OnDialogResult(INUIDialogResult result)
		{
		}

		private static void SendBuyItemCmd(ItemParams itemParams, Action<bool> callback = null)
		{
			// The buy command always asks for exactly one item, which matches the count of 1 that
			// CanBuyItemWithWarning checks.
			GameClient.Instance.Commander.EnqueueCommand(new BuyItemCmd
			{
				Count = 1,
				Id = itemParams.Id,
			}, callback: result =>
			{
				if (callback != null)
					callback.Invoke(result.Result == ResultCode.Success);
			});
			
			MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(),LogCmdEnum.buy.ToString(), itemParams.Id);
		}

		/// <summary>
		/// The inventory is asked whether one unit can be bought, and any error code other than
		/// None refuses the purchase. When showWarning is set, the promo actions screen is opened
		/// as the fallback.
		/// </summary>
		public static bool CanBuyItemWithWarning(ItemParams item, bool showWarning = true)
		{
			if (GameClient.Instance.User.Inventory.CanBuyItem(item.Id, 1).ErrorCode == ErrorCode.None)
				return true;
			if (showWarning)
			{
				ShowUIScreen.ShowPromoActionsScreen();
			}
			return false;
		}

		/// <summary>
		/// Resource items go through the aggregated user pack lookup. Other items go through
		/// GetRealItemStack, which yields the owned count for a shop item, a zero count for a shop
		/// item that isn't owned, or null when the item isn't in the shop.
		/// </summary>
		public static void UseItem(ItemParams itemParams, Action<bool> onResult = null, SA.Shared.Logic.Modules.UserLogic.Items.ItemTarget target = null)
		{
			ItemStack itemStack = itemParams.Type == ItemParams.ItemType.Resource ? GetUserRealResourceItemStack(itemParams) : GetRealItemStack(itemParams);

			// An owned stack is applied directly. Otherwise a buy-and-apply is sent, and for
			// resource packs it uses the shop pack of the same size; with no such pack the use
			// fails.
			if (itemStack != null && itemStack.Count > 0)
			{
				MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(),LogCmdEnum.apply.ToString(), itemParams.Id);
				// The command sends the id of the resolved stack, which for resource packs can
				// differ from itemParams.Id, while the log above uses itemParams.Id.
				GameClient.Instance.Commander.EnqueueCommand(new ApplyItemCmd
				{
					Id = itemStack.Params.Id,
					Target = target,
				}, callback: result =>
				{
					onResult?.Invoke(result.Result == ResultCode.Success);
				});
			}
			else
			{
				// A non-resource item keeps its own stack here: with a zero count it is bought and
				// applied, and with null the use fails.
				itemStack = itemParams.Type == ItemParams.ItemType.Resource ? GetRealShopResourceItemStack(itemParams) : itemStack;
				if (itemStack == null)
				{
					onResult?.Invoke(false);
					return;
				}
				
				MelveLia.UnityLogClient.LogManager.SendCustomLogMessage(LogTypeEnum.item.ToString(),LogCmdEnum.buyapply.ToString(), itemParams.Id);
				
					GameClient.Instance.Commander.EnqueueCommand(new BuyAndApplyItemCmd
				{
					Id = itemStack.Params.Id,
					Target = target,
				}, callback: result =>
				{
					var res = result.Result == ResultCode.Success;
					onResult?.Invoke(res);
				});
			}
		}
		
		/// <summary>
		/// Returns true whenever a buff of the same type is active, even though
		/// AlreadyHasBoostYesNoDialog shows nothing when it finds no longest buff. yesAction is
		/// then left to the dialog and is not run here.
		/// </summary>
		public static bool IsAlreadyHavingBuffAndShowDialog(ItemParams boostParams, Action yesAction, Action noAction = null)
		{
			var boosts = BuffsHelper.GetActiveBuffsTypes();
			if (boosts.Contains(boostParams.BuffType))
			{
				AlreadyHasBoostYesNoDialog(boostParams, yesAction, noAction);
				return true;
			}

			return false;
		}
		
		public static bool IsPvpFlightsExistsAndShowDialog(ItemParams boostParams, Action yesAction, Action noAction = null)
		{
			// Only a Shield item with at least one active PvP flight triggers the warning.
			// Otherwise false tells the caller to go on without a dialog.
			if (boostParams.BuffType == GameParameters.BoostTypes.Shield && GameClient.Instance.User.Flights.PvpFlights.Any())
			{
				MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, new YesNoDialogParameters(string.Empty, NLocaleSystem.GetString("N_PvpFlightsWillBeReturned"),
						NLocaleSystem.GetString("N_ApplyAnyway"), NLocaleSystem.GetString("N_DontApply")), result =>
					{
						if (((YesNoDialogResult) result).YesClicked)
						{
							yesAction();
						}
						else
						{
							noAction?.Invoke();
						}
					});
				return true;
			}

			return false;
		}

		public static void AlreadyHasBoostYesNoDialog(ItemParams boostParams, Action yesAction,
			Action noAction = null)
		{
			// The active buff of the same type and affected target with the longest run is
			// compared against the item.
			Buff longestBuff = BuffsHelper.GetLongestBuff(boostParams.BuffType, boostParams.Affected);
			if (longestBuff != null)
			{
				var awaiter = new AwaitableTimelineDialogHideAwaiter(longestBuff);
				// The existing buff counts as at least as strong when both its quantity and its
				// remaining seconds are at or above the new item's values. For example, with an
				// active quantity of 20 and 3600 s left, an item of 10 lasting 1800 s gets the
				// plain message and neither action runs, while the same item lasting 7200 s gets
				// the yes/no prompt.
				if (longestBuff.Params.Quantity >= boostParams.Quantity &&
				    longestBuff.Timeline.RemainingTime.TotalSeconds >= boostParams.BuffDuration)
				{
					MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
						new MessageDialogParameters(string.Empty,
							NLocaleSystem.GetString("Boost_AlreadyExistsStronger"),
							NLocaleSystem.GetString("Common_OkBtn")), result => { }, awaiter);
				}
				else
				{
					MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
						new YesNoDialogParameters(string.Empty, NLocaleSystem.GetString("N_HasSenseToApplyBoost"),
							NLocaleSystem.GetString("N_ApplyAnyway"), NLocaleSystem.GetString("N_DontApply")), result =>
						{
							if (((YesNoDialogResult) result).YesClicked)
							{
								yesAction();
							}
							else
							{
								noAction?.Invoke();
							}
						}, awaiter);
				}
			}
		}
		
		/// <summary>
		/// The league level's integer value is looked up in the list of rewards already gained.
		/// Solo uses the solo list, and every other league type uses the corporation list.
		/// </summary>
		public static bool HasLeagueReward(LeagueType leagueType, LeagueLevel leagueLevel)
		{
			var level = (int)leagueLevel;
			var userInventory = GameClient.Instance.User.Inventory;
			var inventoryRewardsByKey = leagueType == LeagueType.Solo ? userInventory.GainedLeagueRewards : userInventory.GainedCorpLeagueRewards;
			return inventoryRewardsByKey.Contains(level);
		}

		public static CustomChestItem GetChest(string id)
		{
			// Returns null when no custom chest in the inventory has this id. When ids repeat, the
			// first match is returned.
			var chest = GameClient.Instance.User.Inventory.Items.OfType<CustomChestItem>().FirstOrDefault(c => c.Id == id);
			return chest;
		}

		private static InventoryModule Inventory => GameClient.Instance.User.Inventory;

		/// <summary>
		/// The shop source adds every item of the type with a count of zero. User stacks keep their
		/// real counts, and a shop entry is only added when no user stack has the same id. For
		/// example, owning 3 of X while the shop sells X and Y gives [X:3, Y:0].
		/// </summary>
		public static List<ItemStack> GetItemsByType(ItemParams.ItemType itemType, ItemsFrom itemsFrom = ItemsFrom.All, 
			bool showCountsForShopOnly = false)
		{
			var itemStacks = new List<ItemStack>();

			if (itemType == ItemParams.ItemType.Resource)
			{
				// Resource packs are grouped by the separate routine for these three resource
				// types. Only itemsFrom is passed on to it.
				var resTypes = new List<Type>{Type.Metal, Type.Polymer, Type.AM};
					return GetResourceItemsOfType(resTypes, itemsFrom);
			}
			else
			{
				if (itemsFrom.Contains(ItemsFrom.UserItems) || showCountsForShopOnly)
				{
					var userNonCustomItems = GameClient.Instance.User.Inventory.Items.Where(userItem => userItem is not CustomItem && userItem.Count > 0);
					foreach (var userItem in userNonCustomItems)
					{
						var itemParams = GameParams.Instance.GetItem(userItem.Id);
						if (itemParams != null && itemParams.Type == itemType)
						{
							itemStacks.Add(new ItemStack(itemParams, userItem.Count));
						}
					}
				}
				if (itemsFrom.Contains(ItemsFrom.UserCustomItems))
				{
					// Only CustomChestItem instances count as custom items here, and empty stacks
					// are skipped.
					var userCustomItems = GameClient.Instance.User.Inventory.Items.OfType<CustomChestItem>().Where(item => item.Count > 0);
					foreach (var customChest in userCustomItems)
					{
						itemStacks.Add(new CustomItemStack(customChest, customChest.Count));
					}
				}
				
				var storeItems =
					itemsFrom.Contains(ItemsFrom.Shop)
						? GameParams.Instance.Items.Where(kvp => kvp.Value.Type == itemType).Select(kvp => new ItemStack(kvp.Value, 0)).ToList()
						: new List<ItemStack>();
				
				// When set, user stacks whose id isn't sold in the shop are dropped. Without the
				// Shop flag, storeItems is empty, so every user stack is dropped.
				if (showCountsForShopOnly)
				{	
					// The loop runs backwards so that removing an entry does not skip the one
					// after it.
					for (var i = itemStacks.Count - 1; i >= 0; i--)
					{
						var item = itemStacks[i];
						var shopItem = storeItems.FirstOrDefault(s => s.Params.Id == item.Params.Id);
						if (shopItem == null)
						{
							itemStacks.Remove(item);
						}
					}
				}
					
				foreach (var shopResourceItemParam in storeItems)
				{
					var userItem = itemStacks.FirstOrDefault(i => i.Params.Id == shopResourceItemParam.Params.Id);
					if (userItem == null)
					{
						itemStacks.Add(shopResourceItemParam);
					}
				}
			}

			return itemStacks;
		}

		/// <summary>
		/// With All sources and shop-only counts, the result is the owned count for a shop item,
		/// zero for an unowned shop item, or null for an item the shop doesn't list.
		/// </summary>
		public static ItemStack GetRealItemStack(ItemParams itemParams)
		{
			return GetItemsByType(itemParams.Type, showCountsForShopOnly: true).FirstOrDefault(i => i.Params.Id == itemParams.Id);
		}

		/// <summary>
		/// A null info gives a null item, and any other info is built by the inventory's
		/// CreateItem.
		/// </summary>
		public static Item ConvertToItem(this ItemInfo info)
		{
			if (info == null)
				return null;

			var item = Inventory.CreateItem(info);
			return item;
		}

		/// <summary>
		/// The result is worked out as a lock state first, so that the locked dialog can tell "not
		/// owned" apart from a type-specific lock.
		/// </summary>
		public static bool CanOpenChest(CustomChestItem chest, bool showDialogueIfCant = false)
		{
			ChestLockState lockState = ChestLockState.CanBeOpened;
			// A null chest is reported as LockedNoItem, whose dialog needs no chest.
			if (chest == null || Inventory.GetItemCount(chest.Id) <= 0)
			{
				lockState = ChestLockState.LockedNoItem;
			}
			else
			{
				// Chests of unknown type throw, so only league chests and event milestone chests
				// can reach a verdict.
				switch (chest.GetChestType())
				{
					case ChestType.League:
						var canOpen = LeagueHelper.CanOpenChest(chest);
						lockState = canOpen ? ChestLockState.CanBeOpened : ChestLockState.LockedTypeSpecific;
						break;
					case ChestType.EventMilestone:
						lockState = ChestLockState.CanBeOpened;
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			var canBeOpen = lockState == ChestLockState.CanBeOpened;

			if (!canBeOpen && showDialogueIfCant)
			{
				ShowChestLockedDialogue(chest, lockState);
			}
			
			return canBeOpen;
		}

		/// <summary>
		/// The info is turned into an item through the ItemInfo overload. If the inventory's
		/// CreateItem doesn't return a CustomChestItem, the final cast throws.
		/// </summary>
		public static CustomChestItem ConvertToChestItem(this ICustomChestItemInfo chestInfo)
		{
			if (chestInfo == null)
				return null;

			var item = Inventory.CreateItem((ItemInfo) chestInfo);
			return (CustomChestItem) item;
		}

		public static ChestType GetChestType(this CustomChestItem item)
		{
			var info = item.ToInfo();
			// The milestone check runs first, so an info that matches both types is classed as
			// EventMilestone.
			if (info is CustomChestMilestoneItemInfo)
				return ChestType.EventMilestone;

			if (info is CustomChestItemInfo)
				return ChestType.League;

			return ChestType.Unknown;
		}

		/// <summary>
		/// The chest's League string is matched to a LeagueLevel name regardless of case.
		/// Enum.Parse throws when no name matches.
		/// </summary>
		public static LeagueLevel GetLeague(this CustomChestItem chest)
		{
			return (LeagueLevel) Enum.Parse(typeof (LeagueLevel), chest.League, true);
		}
		
		private static void ShowChestLockedDialogue(CustomChestItem chest, ChestLockState chestLockState)
		{
			MessageDialogParameters dialogParameters;
			var item = chest?.GetItemParams();
			var chestType = chest == null ? ChestType.Unknown : GetChestType(chest);

			// The no-item dialog uses fixed keys and never touches chest, which is why a null
			// chest is allowed.
			if (chestLockState == ChestLockState.LockedNoItem)
			{
				var title = NLocaleSystem.GetString("dialong_chestlocked_noitem_title");
				var description = NLocaleSystem.GetString("dialong_chestlocked_noitem_description");
				dialogParameters = new MessageDialogParameters(title, description, NLocaleSystem.GetString("Common_YesBtn"));
			}
			else
			{
				switch (chestType)
				{
					case ChestType.League:
						var leagueLevel = GetLeague(chest);
						var rankInfo = LeagueHelper.GetRequiredChestRank(chest);
						var displayRank = LeagueHelper.GetDisplayRank(rankInfo);
						// Both keys end in the lower-cased level name, so a level named Abc reads
						// the name key ending in _abc and a format key whose {0} receives the
						// display rank.
						var nameKey = "item_name_customchest_corporation_" + leagueLevel.ToString().ToLower();
						var titleKey = "item_info_customchest_corporation_" + leagueLevel.ToString().ToLower();
						var title = NLocaleSystem.GetString(nameKey);
						var description = string.Format(NLocaleSystem.GetString(titleKey), displayRank);
						dialogParameters = new MessageDialogParameters(title, description, NLocaleSystem.GetString("Common_YesBtn"));
						break;
					case ChestType.EventMilestone:
						// Event milestone chests leave without any dialog. CanOpenChest never
						// reports them as locked by type, so this branch is only a guard.
						return;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, dialogParameters, result =>
			{}, null);
		}

		/// <summary>
		/// Owned and shop packs are grouped by the first requested resource type they hold and that
		/// type's amount. Each group is returned as a single stack carrying the total owned count,
		/// ordered by resource type and then by amount.
		/// </summary>
		public static List<ItemStack> GetResourceItemsOfType(List<Type> resourceTypes,ItemsFrom itemsFrom = ItemsFrom.All, bool showCountsForShopOnly = false)
		{
			var itemStacksByResource = new List<ResourceGroup>();

			if (resourceTypes.Count == 0)
			{
				return new List<ItemStack>();
			}
			
			// User stacks are fetched for the shop-only mode even when the flags leave them out,
			// because that mode needs their counts.
			var userNonCustomItems =  itemsFrom.Contains(ItemsFrom.UserItems) || showCountsForShopOnly ? GetUserNonCustomItems(resourceTypes) : new List<ItemStack>();
			var userCustomItems = itemsFrom.Contains(ItemsFrom.UserCustomItems) || showCountsForShopOnly ? GetUserCustomItems(resourceTypes) : new List<ItemStack>();
			var storeItems = itemsFrom.Contains(ItemsFrom.Shop) ? GetShopItems(resourceTypes)
				: new List<ItemStack>();

			if (showCountsForShopOnly)
			{
				var allUserItems = userNonCustomItems.Concat(userCustomItems).ToList();
				for (var i = storeItems.Count - 1; i >= 0; i--)
				{
					var shopResourceItemParam = storeItems[i];
					// Plain and custom owned stacks with the shop pack's id are summed. For
					// example, 2 plain and 1 custom give a count of 3, while a shop pack that
					// isn't owned keeps its count of zero.
					var currentUserItemsCount = allUserItems.Where(i => i.Params.Id == shopResourceItemParam.Params.Id).Sum(i => i.Count);

					if (currentUserItemsCount > 0)
					{
						storeItems[i] = new ItemStack(shopResourceItemParam.Params, currentUserItemsCount);
					}
				}
				
				
				//Показываются только те предметы, которые находятся в Dictionary.Store;
				return storeItems;
			}
			
			var currentItems = userNonCustomItems.Concat(userCustomItems).Concat(storeItems);

			foreach (var itemParam in currentItems)
			{

				{
					var resourcePack = itemParam.Params.Resources;
					// The order of resourceTypes decides the group when a pack holds more than one
					// requested type. Every stack here has passed a filter that requires a
					// positive amount of a requested type.
					var userItemResourceType = resourceTypes.FirstOrDefault(resourceType => itemParam.Params.Resources.GetValue(resourceType) > 0);
					var userItemResourceAmount = (long) resourcePack.GetValue(userItemResourceType);

					var resourceType = itemStacksByResource.FirstOrDefault(r => r.Type == userItemResourceType && r.Amount == userItemResourceAmount);
					
					if (resourceType != null)
					{
						resourceType.ItemStacks.Add(itemParam);
					} else
					{
						itemStacksByResource.Add(new ResourceGroup(userItemResourceType, userItemResourceAmount, itemParam));
					}
				}
			}

			foreach (var resourceArray in itemStacksByResource)
			{
				// Each group is sorted by count in descending order, so stacks with the most items
				// come first and the shop's zero-count stacks come last.
				resourceArray.ItemStacks.Sort((a, b) =>
				{
					return -1 * a.Count.CompareTo(b.Count);
				});
			}

			// Groups are ordered by the enum value of the resource type, and then by ascending
			// amount within each type.
			var sortedStacks = itemStacksByResource.OrderBy(a => a.Type).ThenBy(a => a.Amount).ToList();
			var orderedItemStacks = new List<ItemStack>();

			foreach (var sortedStack in sortedStacks)
			{
				// The params come from the last stack after the sort, which is the one with the
				// fewest items, while the count is the total for the group. For example, owned A:2
				// and shop S:0 for 1000 Metal give S's params with a count of 2.
				var itemStackWithLargestValue = sortedStack.ItemStacks.LastOrDefault();
				
				if(itemStackWithLargestValue == null)
					break;
				
				var allItemStacksCount =
					sortedStack.ItemStacks.Sum(itemInfo => itemInfo.Count);
					
				orderedItemStacks.Add(new ItemStack(itemStackWithLargestValue.Params, allItemStacksCount));
			}

			return orderedItemStacks;
		}

		private static List<ItemStack> GetUserNonCustomItems(List<Type> resourceTypes)
		{
			var itemStacks = new List<ItemStack>();

			var userCompleteItems = GameClient.Instance.User.Inventory.Items.ToList();

			// Get only non-custom items, which are resources only and have at least one enough resource pack to deal with while shopping
			var userNonCustomItems = userCompleteItems.Where(userItem => userItem is not CustomItem && userItem.Count > 0);
			foreach (var userItem in userNonCustomItems)
			{
				var itemParams = GameParams.Instance.GetItem(userItem.Id);

				// A stack is kept only when it is a known resource item with a positive amount of
				// at least one requested type. Items missing from GameParams are dropped.
				if (itemParams != null
				    && itemParams.Type == ItemParams.ItemType.Resource
				    && resourceTypes.Any(resourceType => itemParams.Resources.GetValue(resourceType) > 0))
				{
					itemStacks.Add(new ItemStack(itemParams, userItem.Count));
				}
			}

			return itemStacks;
		}

		private static List<ItemStack> GetShopItems(List<Type> resourceTypes)
		{
			// The user-specific shop list is filtered the same way as owned items. Every entry
			// gets a count of zero, so counts have to come from the user's stacks.
			var list = GameParams.Helper.GetResourceItemsForUser(GameClient.Instance.User)
				.Where(itemParams => itemParams != null && itemParams.Type == ItemParams.ItemType.Resource &&
				                     resourceTypes.Any(resourceType => itemParams.Resources.GetValue(resourceType) > 0))
				.Select(itemParams => new ItemStack(itemParams, 0)).ToList();

			return list;
		}

		private static List<ItemStack> GetUserCustomItems(List<Type> resourceTypes)
		{
			var itemStacks = new List<ItemStack>();

			var userCompleteItems = GameClient.Instance.User.Inventory.Items.ToList();

			// Get only custom resource pack items that hold at least one of the requested resource types
			var userCustomResourceItems = userCompleteItems.OfType<CustomResourcePackItem>();

			foreach (var customResItem in userCustomResourceItems)
			{
				if (customResItem == null || customResItem.Count <= 0) continue;
				
				if (resourceTypes.Any(resourceType => ItemHasResourceOfType(customResItem, resourceType)))
				{
					itemStacks.Add(new CustomItemStack(customResItem, customResItem.Count));
				}
			}

			return itemStacks;
		}

		/// <summary>
		/// Custom packs hold a single typed quantity, so their own Type and Quantity are checked.
		/// Other items are checked through their GameParams entry.
		/// </summary>
		private static bool ItemHasResourceOfType(Item item, Type resourceType)
		{
			if (item is CustomResourcePackItem customResourcePackItem) return customResourcePackItem.Type == resourceType && customResourcePackItem.Quantity > 0;
			
			var itemParams = GameParams.Instance.GetItem(item.Id);
			
			return itemParams != null && itemParams.Type == ItemParams.ItemType.Resource && itemParams.Resources.GetValue(resourceType) > 0;
		}

		/// <summary>
		/// Returns the shop pack that holds the same amount of the item's main resource, with a
		/// count equal to the total number of owned packs of that size, or 0 when withTotalCount is
		/// false. When the shop has no such pack it returns null without logging, and the error is
		/// logged only when the params are not a resource item or have no resource type.
		/// </summary>
		public static ItemStack GetRealShopResourceItemStack(ItemParams itemParams, bool withTotalCount = true)
		{
			if (itemParams != null && itemParams.Type == ItemParams.ItemType.Resource)
			{
				var resourceType = GetItemResourceType(itemParams);
				if (resourceType != Type.None)
				{
					var storeItems = GetShopItems(new List<Type> { resourceType });
					var storeItem = storeItems.FirstOrDefault(i => i.SameAmount(itemParams, resourceType));

					var packStack = GetUserRealResourceItemStack(itemParams);
					var userPackCount = packStack == null ? 0 : packStack.Count;
					
					
					return storeItem == null ? null : new ItemStack(storeItem.Params, withTotalCount ? userPackCount : 0);
				}
			}

			Debug.LogError("GetRealShopResourceItemStack can't find correct ItemStack");
			return null;
		}
		
		/// <summary>
		/// Plain and custom owned packs holding the same amount of the item's main resource are
		/// merged into one stack. That stack carries the first match's params, with plain items
		/// before custom ones. Returns null when the user owns none.
		/// </summary>
		public static ItemStack GetUserRealResourceItemStack(ItemParams itemParams, bool withTotalCount = true)
		{
			if (itemParams != null && itemParams.Type == ItemParams.ItemType.Resource)
			{
				var resourceType = GetItemResourceType(itemParams);
				if (resourceType != Type.None)
				{
					var itemStacksNonCustomItems = GetUserNonCustomItems(new List<Type>{resourceType}).Where(i => i.SameAmount(itemParams, resourceType)).ToList();
					var itemStacksCustomItems = GetUserCustomItems(new List<Type>{resourceType}).Where(i=> i.SameAmount(itemParams, resourceType)).ToList();

					var allAvailableStacks = itemStacksNonCustomItems.Concat(itemStacksCustomItems).ToList();

					if (allAvailableStacks.Count() != 0)
					{
						return new ItemStack(allAvailableStacks.First().Params, withTotalCount ? allAvailableStacks.Sum(i => i.Count) : 0);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Enum values are scanned in ascending numeric order and the first one with a positive
		/// amount is returned. When no amount is positive, the zero value of the enum is returned,
		/// and the callers compare the result against Type.None.
		/// </summary>
		public static Type GetResourceType(Resources resources)
		{
			return Enum.GetValues(typeof (Type)).Cast<Type>().FirstOrDefault(type => resources.GetValue(type) > 0);
		}

		private static Type GetItemResourceType(ItemParams itemParams)
		{
			return GetResourceType(itemParams.Resources);
		}

		/// <summary>
		/// Gathers the stacks that share one resource type and amount during grouping. Its key is
		/// set in the constructor and never changes, and the list always starts with the stack that
		/// created the group.
		/// </summary>
		public class ResourceGroup
		{
			public readonly Type Type;
			public readonly long Amount;
			public readonly List<ItemStack> ItemStacks;

			public ResourceGroup(Type type, long amount, ItemStack itemStack)
			{
				Type = type;
				Amount = amount;
				ItemStacks = new List<ItemStack>{itemStack};
			}
		}
	}
}
