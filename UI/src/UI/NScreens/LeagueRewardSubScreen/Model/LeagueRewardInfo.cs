/*
 * Holds the strings, sprites and flags that a league reward widget displays, filled by derived
 * classes through SetupCustomItem or SetupCommonItem. Both call SetDefaultValues first and then
 * one type-specific setter that overwrites what it needs, so any field a setter leaves alone keeps
 * its default or stays unset. The item info passed to SetupCustomItem is kept in _itemInfo.
 * GetItemInfoIfPossible returns that info or fills it from the user's inventory, and
 * ResetChestShopItem reads it to redraw a chest icon.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using Core;
using SA.Shared.Logic.Modules.UserLogic.Items;
using System.Linq;
using UI.Helpers;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Planet;
using static SA.Shared.Logic.Storable.UserLogic.Resources;
using Client.Helpers;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;

namespace UI.NScreens.LeagueRewardSubScreen.Model
{
	public abstract class LeagueRewardInfo
	{
		protected const string PremiumNameKey = "premium_caption";
		protected const string PremiumDescriptionKey = "premium_caption_description";
		protected const string UnitDescriptionKey = "unit_info_{0}";
		protected const string ResourceTypeKey = "common_resource_{0}";
		protected const string SpeedUpTitleKey = "btn_speedup";

		protected class RewardTextInfo
		{
			public string Title { get; set; }
			public string Description { get; set; }
		}

		/// <summary>
		/// Set by SetupCustomItem, cleared by SetupCommonItem, and filled lazily by
		/// GetItemInfoIfPossible.
		/// </summary>
		private ItemInfo _itemInfo;

		protected LeagueRewardInfo() { }
		
		public string Title { get; protected set; }
		public string Description { get; protected set; }
		
		public string TopString { get; protected set; }
		public string BottomString { get; protected set; }
		
		public UIAtlas IconAtlas { get; protected set; }
		public string IconSpriteName { get; protected set; }
		public string BackgroundSpriteName { get; protected set; }

		public string ItemId { get; protected set; }
		public bool IsUnit { get; protected set; }
		public bool IsChest { get; protected set; }
		public bool IsShopItem { get; protected set; }
		public bool IsPremiumCurrency { get; protected set; }
		public bool IsLevel { get; protected set; }

        public GameParameters.ItemGrade ItemGrade { get; protected set; }

		/// <summary>
		/// Returns the cached info first. Otherwise it takes the first inventory item whose Id
		/// equals ItemId, converts it and caches it. It returns null when no inventory item
		/// matches, and a later call searches again.
		/// </summary>
		public ItemInfo GetItemInfoIfPossible()
		{
			if (_itemInfo != null)
			{
				return _itemInfo;
			}

            Item item = GameClient.Instance.User.Inventory.Items.FirstOrDefault(i => i.Id == ItemId);
			if (item != null)
			{
				_itemInfo = item.ToInfo();
				return _itemInfo;
			}

			return null;
		}

		/// <summary>
		/// IsShopItem is cleared before the icon call because GetIconChest takes that flag, so the
		/// chest icon is redrawn in its non-shop form. Only chests get a new icon; other items just
		/// lose the shop flag. This works from _itemInfo, so it needs SetupCustomItem or
		/// GetItemInfoIfPossible to have set it.
		/// </summary>
		public void ResetChestShopItem()
		{
			IsShopItem = false;

            Item chestItem = Client.Helpers.InventoryHelper.ConvertToItem(_itemInfo);
            if (chestItem is CustomChestItem)
			{
				IconSpriteName = CommonUIHelpers.GetIconChest(((CustomChestItem)chestItem).League, IsShopItem, CommonUIHelpers.SizeChart.L);
			}
		}

		/// <summary>
		/// The more specific item types are tested before the general CustomItem check, so a type
		/// that matches an earlier branch never reaches that check.
		/// </summary>
		protected void SetupCustomItem(ItemInfo itemInfo)
		{
			_itemInfo = itemInfo;
			SetDefaultValues(itemInfo.Id, itemInfo.Count);

			Item customItem = InventoryHelper.ConvertToItem(itemInfo);
			if (customItem is CustomChestItem)
			{
                SetChestInfo((CustomChestItem)customItem, customItem.Count);
			}
			else if (customItem is CustomShipPackItem)
			{
                SetUnitPackInfo((CustomShipPackItem)customItem);
			}
			else if (customItem is CustomPremiumPack)
			{
				SetPremiumCurrencyInfo((CustomPremiumPack)customItem);
			}
			else if (customItem is CustomResourcePackItem)
			{
				var customResourcePackItem = (CustomResourcePackItem)customItem;
				SetResourcePackInfo(customResourcePackItem.Type, customResourcePackItem.Quantity);
			}
			else if (customItem is CustomItem)
			{
				SetShopItemInfo(((CustomItem)customItem).GetItemParams(), customItem.Count);
			}
			else
			{
				// Items of no custom type take their params from the item table. A failed lookup
				// passes null, which SetShopItemInfo logs and ignores, leaving only the defaults.
				GameParameters.GameParams.Instance.Items.TryGetValue(customItem.Id, out var shopItemParams);
				SetShopItemInfo(shopItemParams, customItem.Count);
			}
		}

		protected void SetupCommonItem(GameParameters.ItemParams itemParams, int count)
		{
			// Clearing info from an earlier setup makes GetItemInfoIfPossible search the inventory
			// for the new ItemId instead of returning stale info.
			_itemInfo = null;

			SetDefaultValues(itemParams.Id, count);
			SetShopItemInfo(itemParams, count);
        }

		/// <summary>
		/// A null itemParams only logs a warning and keeps whatever earlier steps set. Otherwise
		/// TopString shows the count with an x prefix, so 3 gives "x3", and BottomString is the
		/// item quantity text with all spaces removed.
		/// </summary>
		private void SetShopItemInfo(GameParameters.ItemParams itemParams, int count)
		{
            if (itemParams == null)
            {
                uLogger.LogWarning("Warning! ItemParams provided are null!");
                return;
            }

            IsShopItem = true;
            IsChest = itemParams.Type == GameParameters.ItemParams.ItemType.Chest;
            ItemGrade = itemParams.ItemGrade;

            BackgroundSpriteName = CommonUIHelpers.GetItemGradeBackground(ItemGrade);
            IconSpriteName = GetIconSpriteName(itemParams);
            TopString = string.Format("x{0}", count);
			BottomString = NItemsLocalizationHelper.GetItemQuantityString(itemParams).Replace(" ", string.Empty);

            // Title depends on the item type: boost-like types use the buff type name, resources
            // use the common_resource_ key with the lowercased resource type name, time reducers
            // use the speed-up caption, and every other type uses the item name.
            switch (itemParams.Type)
            {
                case GameParameters.ItemParams.ItemType.Boost:
                case GameParameters.ItemParams.ItemType.BoostWithEffects:
                case GameParameters.ItemParams.ItemType.QuickConstructStarter:
                    Title = NItemsLocalizationHelper.GetBoostTypeName(itemParams.BuffType);
                    break;

                case GameParameters.ItemParams.ItemType.Resource:
                    var resource = itemParams.Resources;
                    var itemType = InventoryHelper.GetResourceType(resource);
                    Title = NLocaleSystem.GetString(string.Format(ResourceTypeKey, itemType.ToString().ToLower()));
                    break;

                case GameParameters.ItemParams.ItemType.TimeReduce:
                    Title = NLocaleSystem.GetString(SpeedUpTitleKey);
                    break;

                default:
                    Title = NItemsLocalizationHelper.GetItemName(itemParams);
                    break;
            }

			// Task and ScheduleTask items take the item info text as Description; every other type
			// reuses the item name.
			switch (itemParams.Type)
			{
				case GameParameters.ItemParams.ItemType.Task:
				case GameParameters.ItemParams.ItemType.ScheduleTask:
					Description = NItemsLocalizationHelper.GetItemInfo(itemParams);
					break;
				default:
					Description = NItemsLocalizationHelper.GetItemName(itemParams);
					break;
			}
		}

		private string GetIconSpriteName(GameParameters.ItemParams itemParams)
		{
			return CommonUIHelpers.GetIcon(itemParams);
		}

		/// <summary>
		/// Overrides the id from SetDefaultValues with the ship id, and the items atlas with the
		/// icons atlas. BottomString is the plain quantity, not shortened. Title and Description
		/// are both the unit name, and both stay unset if the ship id is not in the unit table.
		/// </summary>
		private void SetUnitPackInfo(CustomShipPackItem unitPackInfo)
		{
			IsUnit = true;

			ItemId = unitPackInfo.ShipID;
			IconAtlas = MainApplication.Instance.AtlasProvider.IconsAtlas;
            IconSpriteName = IconsHelper.GetUnitSpriteName(GameParameters.GameParams.Instance.GetUnitParams(unitPackInfo.ShipID));
			BottomString = unitPackInfo.Quantity.ToString();

			string unitId = unitPackInfo.ShipID;
			GameParameters.UnitParams unitParams = GameParameters.GameParams.Instance.Units.FirstOrDefault(u => u.Id == unitId);
			if (unitParams != null)
			{
				Title = GetUnitName(unitParams);
				Description = GetUnitName(unitParams);
			}
		}

		/// <summary>
		/// Keeps the items atlas set by SetDefaultValues and uses a fixed sprite name from it.
		/// </summary>
		private void SetPremiumCurrencyInfo(CustomPremiumPack item)
		{
			IconSpriteName = "content_resource_credits_L";

			Title = NLocaleSystem.GetString(PremiumNameKey);
			Description = NLocaleSystem.GetString(PremiumDescriptionKey);
			
			BottomString = item.Quantity.ToString();
			IsPremiumCurrency = true;
		}

		/// <summary>
		/// Replaces the raw count from SetDefaultValues with the shortened quantity.
		/// </summary>
		private void SetResourcePackInfo(SA.Shared.Logic.Storable.UserLogic.Resources.Type resourceType, int quantity)
		{
			IconSpriteName = CommonUIHelpers.GetIconResource(resourceType, CommonUIHelpers.SizeChart.L);
			Title = NLocaleSystem.GetString(string.Format(ResourceTypeKey, resourceType.ToString().ToLower()));
			Description = NItemsLocalizationHelper.GetResourceItemName(resourceType, quantity);
			
			BottomString = CommonUIHelpers.ReductValue(quantity, false, NFormatHelperEnums.NumberShorting.Any);
			IsShopItem = true;
		}

		/// <summary>
		/// IsShopItem is set before GetIconChest reads it, which gives the shop form of the chest
		/// icon. Title and BottomString are emptied, so only the x-prefixed count and the
		/// description show.
		/// </summary>
		private void SetChestInfo(CustomChestItem item, int quantity)
		{
			IsChest = true;
			IsShopItem = true;
			ItemGrade = GameParameters.ItemGrade.Common;

			IconSpriteName = CommonUIHelpers.GetIconChest(item.League, IsShopItem, CommonUIHelpers.SizeChart.L);
			TopString = string.Format("x{0}", quantity);

            TitleAndDescription texts = CommonUIHelpers.GetTitleAndDescription(item);
			Title = string.Empty;
			Description = texts.Description;
			BottomString = string.Empty;
		}

		/// <summary>
		/// Runs before every type-specific setter, and each setter then overwrites what it needs.
		/// IsChest is reset here, but the other flags are not.
		/// </summary>
		private void SetDefaultValues(string itemId, int count)
		{
			IsChest = false;

			IconAtlas = MainApplication.Instance.AtlasProvider.ItemsAtlas;
            BackgroundSpriteName = CommonUIHelpers.GetItemGradeBackground(GameParameters.ItemGrade.Common);

            BottomString = count.ToString();
			ItemId = itemId;
		}

		protected string GetUnitName(GameParameters.UnitParams unit)
		{
			return NLocaleSystem.GetString("Unit_Name_" + unit.Id);
		}
	}
}
