/*
 * Visual event recording that the user gained an item. It holds the item's id, its type and a
 * count that the owning module may raise or lower after creation.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived;

namespace SA.Shared.Logic.Modules.UserLogic.VisualEvents
{
    public class ItemAcquiredVisualEvent : BaseVisualEvent
    {
        public string ItemId;
        public ItemParams.ItemType ItemType;
        public int Count;

        /// <summary>
        /// Takes the type from the item's parameters, and the id and count from the item itself.
        /// </summary>
        public ItemAcquiredVisualEvent(int eventId, Item item, ItemParams itemParams) : base(eventId)
        {
            ItemType = itemParams.Type;
            ItemId = item.Id;
            Count = item.Count;
        }

        /// <summary>
        /// Used when restoring from a stored record, where the type is already known and no
        /// parameters are needed.
        /// </summary>
        public ItemAcquiredVisualEvent(int eventId, string itemId, int count, ItemParams.ItemType itemType) : base(eventId)
        {
            ItemId = itemId;
            ItemType = itemType;
            Count = count;
        }

        public override BaseVisualEventInfo ToInfo()
        {
            return new ItemAcquiredVisualEventInfo
            {
                Id = EventId,
                ItemId = ItemId,
                Count = Count,
                ItemType = ItemType,
            };
        }
    }
}
