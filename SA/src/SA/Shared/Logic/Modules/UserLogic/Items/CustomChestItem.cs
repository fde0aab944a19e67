/*
 * Defines two chest items. The first holds a fixed array of item infos plus a rank, a league and a
 * corporate flag; the milestone variant adds an event name and a milestone number. Each one is
 * built from its stored info and converts back to it. GetItemParams describes a chest-type item
 * whose icon is the league.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using System.Linq;
	using Commands.Results;
	using Parameters.GameParameters;
	using UserLogic;

	public class CustomChestItem : CustomItem
	{
		public ItemInfo[] Items;
		public int Rank;
		public string League;
		public bool IsCorporate;


		public CustomChestItem()
		{
			// The parameterless form sets the same fixed string as both type id and id.
			TypeID = "CustomChest";
			Id = TypeID;
		}

		public CustomChestItem(ICustomChestItemInfo info) : base(info)
		{
			TypeID = info.TypeId;
			// ToArray copies the info's items, so later changes to that collection do not reach
			// this chest.
			Items = info.Items.ToArray();
			Rank = info.Rank;
			League = info.League;
			IsCorporate = info.IsCorporate;
		}

		/// <summary>
		/// Only the id, chest type and league icon are set; all other params keep their defaults.
		/// </summary>
		public override ItemParams GetItemParams()
		{
			return new ItemParams()
				{
					Id = Id,
					Type = ItemParams.ItemType.Chest,
					Icon = League
				};
		}

		public override ItemInfo ToInfo()
		{
			// The Items array is handed to the info as it is, not copied.
			return new CustomChestItemInfo()
			{
				Count = Count,
				Id = Id,
				Items = Items,
				TypeId = TypeID,
				ReceiveDate = ReceiveDate,
				Rank = Rank,
				League = League,
				IsCorporate = IsCorporate
			};
		}
	}

	public class CustomChestMilestoneItem : CustomChestItem
	{
		public string EventName;
		public int Milestone;

		public CustomChestMilestoneItem()
		{
			// Runs after the base parameterless constructor, so it overwrites that type id and id.
			TypeID = "CustomChestMilestone";
			Id = TypeID;
		}

		/// <summary>
		/// The type id, items, rank, league and corporate flag come from the base info constructor.
		/// </summary>
		public CustomChestMilestoneItem(CustomChestMilestoneItemInfo info) : base(info)
		{
			EventName = info.EventName;
			Milestone = info.Milestone;
		}

		public override ItemInfo ToInfo()
		{
			// Repeats every base field, because the base ToInfo builds a different info type.
			return new CustomChestMilestoneItemInfo()
			{
				Count = Count,
				Id = Id,
				Items = Items,
				TypeId = TypeID,
				ReceiveDate = ReceiveDate,
				Rank = Rank,
				League = League,
				EventName = EventName,
				Milestone = Milestone,
				IsCorporate = IsCorporate
			};
		}
	}
}
