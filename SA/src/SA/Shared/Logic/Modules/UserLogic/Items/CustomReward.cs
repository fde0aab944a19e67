/*
 * Defines a reward bundle with an id, a description, a receive date and a list of item infos. Both
 * constructors copy the items into a new list, and ToInfo writes them back out as an array inside
 * a normal reward info.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using Parameters.GameParameters;

	public class CustomReward
	{
		public List<ItemInfo> Items;

		public string Description;
		public DateTime ReceiveDate;
		public int Id;

		public CustomReward(int id, string description, ItemInfo[] items, DateTime receiveDate)
		{
			Id = id;
			// ToList copies the array, so later changes to the caller's array do not reach the
			// reward. A null array makes ToList throw ArgumentNullException.
			Items = items.ToList();
			ReceiveDate = receiveDate;
			Description = description;
		}

		public CustomReward(CustomRewardInfo info)
		{
			Items = info.Items.ToList();
			Description = info.Description;
			Id = info.Id;
			ReceiveDate = info.ReceiveDate;
		}

		/// <summary>
		/// Virtual, so subclasses can emit their own info type.
		/// </summary>
		public virtual CustomRewardInfo ToInfo()
		{
			return new NormalCustomRewardInfo
			{
				Id = Id,
				Items = Items.ToArray(),
				Description = Description,
				ReceiveDate = ReceiveDate
			};
		}
	}
}
