/*
 * Defines a reward for a place in an event, adding the place and the event id to CustomReward.
 * ToInfo emits the event-place info type with those fields added.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using System;
	using JetBrains.Annotations;
	using Storable.Planet;

	public class EventPlaceCustomReward : CustomReward
	{
		public ushort Place;
		public int EventId;

		public EventPlaceCustomReward(EventPlaceCustomRewardInfo info)
			: base(info)
		{
			Place = info.Place;
			EventId = info.EventId;
		}

		public EventPlaceCustomReward(int id, [NotNull] string description, ItemInfo[] items, DateTime receiveDate, ushort place, int eventId)
			: base(id, description, items, receiveDate)
		{
			Place = place;
			EventId = eventId;
		}

		public override CustomRewardInfo ToInfo()
		{
			// Builds the subtype info with every base field repeated, because the base ToInfo
			// creates a different info type.
			return new EventPlaceCustomRewardInfo
			{
				Id = Id,
				Items = Items.ToArray(),
				Description = Description,
				ReceiveDate = ReceiveDate,
				Place = Place,
				EventId = EventId
			};
		}
	}
}
