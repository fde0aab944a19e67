/*
 * Turns a quest reward into the display fields of LeagueRewardInfo. The constructor picks one path
 * by the reward's runtime type. Custom item rewards go through the base SetupCustomItem. Plain
 * item rewards go through an item table lookup and SetupCommonItem. Any other reward is filled
 * here by reward type: atlas, icon and grade background are set first, then a per-type helper sets
 * titles, descriptions and corner strings.
 */
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;
using System.Linq;
using QUATELOR.Common.Deprecated;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Storable.Quests;
using SA.Shared.Logic.Storable.Quests.UserQuestRewardDerived;
using UnityEngine;
using Core;
using UI.Helpers;
using Client.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Quests;

namespace UI.NScreens.LeagueRewardSubScreen.Model
{
	public class LeagueQuestRewardInfo : LeagueRewardInfo
	{
		public LeagueQuestRewardInfo(UserQuestRewardInfo questReward)
		{
			// Both casts are tried up front. The custom check runs first, so a reward that passes
			// both casts takes the custom path.
			CustomItemUserQuestReward customItemReward = questReward as CustomItemUserQuestReward;
			ItemUserQuestReward itemQuestReward = questReward as ItemUserQuestReward;

			if (customItemReward != null)
			{
				SetCustomItemReward(customItemReward);
			}
			else if (itemQuestReward != null)
			{
				SetItemQuestReward(itemQuestReward);
			}
			else
			{
				SetDefaultQuestReward(questReward);
			}
		}

		/// <summary>
		/// Converts the reward to an item and then to its info, so the base class keeps that info
		/// for GetItemInfoIfPossible and ResetChestShopItem.
		/// </summary>
		private void SetCustomItemReward(CustomItemUserQuestReward customItemReward)
		{
			SA.Shared.Logic.Modules.UserLogic.Items.CustomItem customItem = customItemReward.ToItem();
            var itemInfo = customItem.ToInfo();
            SetupCustomItem(itemInfo);
		}

		/// <summary>
		/// If TargetId is not in the item table, nothing is set and every display property keeps
		/// its default value.
		/// </summary>
		private void SetItemQuestReward(ItemUserQuestReward itemQuestReward)
		{
            ItemUserQuestReward uiQuestReward = itemQuestReward;
            GameParameters.ItemParams targetItem;
			if (GameParameters.GameParams.Instance.Items.TryGetValue(uiQuestReward.TargetId, out targetItem))
			{
				SetupCommonItem(targetItem, uiQuestReward.Quantity);
			}
		}

		private void SetDefaultQuestReward(UserQuestRewardInfo questReward)
		{
			GameParameters.ItemParams targetItem;
			// A failed lookup leaves targetItem null. The grade then falls back to Common, and the
			// null targetItem is still passed to the sprite lookup.
			GameParameters.GameParams.Instance.Items.TryGetValue(questReward.GetItemId(), out targetItem);
			var questItemGrade = targetItem?.ItemGrade ?? GameParameters.ItemGrade.Common;

			// Only CustomShipPack takes the icons atlas. AutoShipPack and AutoCountShipPack are also
			// handled by SetUnitInfo but keep the items atlas.
			IconAtlas = questReward.RewardType == UserQuestRewardType.CustomShipPack
				? MainApplication.Instance.AtlasProvider.IconsAtlas
				: MainApplication.Instance.AtlasProvider.ItemsAtlas;
			
            IconSpriteName = QuestHelper.GetRewardSpriteName(questReward, questItemGrade, targetItem);
            BackgroundSpriteName = CommonUIHelpers.GetItemGradeBackground(questItemGrade);

			// All three ship pack types share SetUnitInfo; reward types without their own case
			// fall through to SetQuestItemInfo.
			switch (questReward.RewardType)
			{
				case UserQuestRewardType.CustomShipPack:
				case UserQuestRewardType.AutoShipPack:
				case UserQuestRewardType.AutoCountShipPack:
					SetUnitInfo(questReward);
					break;
				case UserQuestRewardType.Premium:
					SetPremiumInfo(questReward);
					break;
				case UserQuestRewardType.CustomResourcePack:
					SetResourceInfo(questReward);
					break;
				default:
					SetQuestItemInfo(questReward);
					break;
			}
		}

		/// <summary>
		/// The shortened quantity goes to BottomString, and the unit id from GetItemId is matched
		/// against the unit table. If no unit matches, Title and Description stay unset. For a unit
		/// whose localized name is N and a quantity of 5, Description becomes "N: 5".
		/// </summary>
		private void SetUnitInfo(UserQuestRewardInfo reward)
		{
			IsUnit = true;
            BottomString = CommonUIHelpers.ReductValue(reward.Quantity, false, NFormatHelperEnums.NumberShorting.Any);

			string unitId = reward.GetItemId();
            GameParameters.UnitParams unitParams = GameParameters.GameParams.Instance.Units.FirstOrDefault(u => u.Id == unitId);
			if (unitParams != null)
			{
				Title = GetUnitName(unitParams);
				Description = $"{Title}: {reward.Quantity}";
			}
		}

		/// <summary>
		/// Premium rewards show the shortened quantity below the icon, with fixed localized texts
		/// from the premium keys.
		/// </summary>
		private void SetPremiumInfo(UserQuestRewardInfo reward)
		{
			IsPremiumCurrency = true;
            BottomString = CommonUIHelpers.ReductValue(reward.Quantity, false, NFormatHelperEnums.NumberShorting.Any);
            Title = NLocaleSystem.GetString(PremiumNameKey);
			Description = NLocaleSystem.GetString(PremiumDescriptionKey);
		}

		/// <summary>
		/// Unlike SetUnitInfo, this puts the quantity in TopString, and BottomString takes the
		/// item's own quantity text. If the item id is not in the item table, none of these fields,
		/// nor IsShopItem, is set.
		/// </summary>
		private void SetQuestItemInfo(UserQuestRewardInfo reward)
		{
			GameParameters.ItemParams itemParams;
			GameParameters.GameParams.Instance.Items.TryGetValue(reward.GetItemId(), out itemParams);

			if (itemParams != null)
			{
				IsShopItem = true;
                TopString = CommonUIHelpers.ReductValue(reward.Quantity, false, NFormatHelperEnums.NumberShorting.Any);
				BottomString = NItemsLocalizationHelper.GetItemQuantityString(itemParams);

				Title = NItemsLocalizationHelper.GetItemName(itemParams);
				Description = NItemsLocalizationHelper.GetItemInfo(itemParams);
			}
		}

		/// <summary>
		/// The direct cast throws InvalidCastException if a reward typed CustomResourcePack is not
		/// a CustomResourcePackUserQuestReward. Title and Description are looked up by the resource
		/// type's enum name.
		/// </summary>
		private void SetResourceInfo(UserQuestRewardInfo reward)
		{
			var customRes = (CustomResourcePackUserQuestReward)reward;
            TopString = CommonUIHelpers.ReductValue(reward.Quantity, false, NFormatHelperEnums.NumberShorting.Any);

            Title = CommonUIHelpers.GetResourceTitle(customRes.Type.ToString());
            Description = CommonUIHelpers.GetResourceDescription(customRes.Type.ToString());
        }
	}
}
