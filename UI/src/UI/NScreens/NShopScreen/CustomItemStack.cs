/*
 * Item stack that also keeps the CustomItem it was built from; its ItemParams come from
 * item.GetItemParams(). It adds an ordering that sorts chests by league and then by rank.
 */
using System;
using Client.Helpers;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.LeagueScreen.Model;

namespace UI.NScreens.NShopScreen
{
	public class CustomItemStack : ItemStack
	{
		public CustomItem CustomItem;

		public CustomItemStack(CustomItem item, int count) : base(item.GetItemParams(), count)
		{
			CustomItem = item;
		}

		/// <summary>
		/// Returns -1 for anything that is not a CustomItemStack, including null.
		/// </summary>
		public int CompareTo(object obj)
		{
			CustomItemStack other = obj as CustomItemStack;
			return other != null ? CompareTo(other) : -1;
		}

		/// <summary>
		/// Returns 0 unless both items are chests. Otherwise leagues are compared first, and rank
		/// breaks a tie.
		/// </summary>
		private int CompareTo(CustomItemStack otherCustomItemStack)
		{
			CustomChestItem chest = CustomItem as CustomChestItem;
			CustomChestItem otherChest = otherCustomItemStack.CustomItem as CustomChestItem;
			if (chest == null || otherChest == null)
			{
				return 0;
			}
			LeagueLevel league = InventoryHelper.GetLeague(chest);
			LeagueLevel otherLeague = InventoryHelper.GetLeague(otherChest);
			return league != otherLeague ? league.CompareTo(otherLeague) : chest.Rank.CompareTo(otherChest.Rank);
		}
	}
}
