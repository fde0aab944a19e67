/*
 * Stores an item's id, count and the time it was received, and converts it back into a
 * NormalItemInfo. A new item is stamped with the shared clock's current time. Equality and hashing
 * use only Id and Count, so two stacks of the same item received at different times compare equal.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Storable.Planet;
using Time = UnityEngine.Time;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    public class Item
    {
        public string Id;

        public int Count;

        public DateTime ReceiveDate;

        public Item() { }

        public Item(string id, int count)
        {
            Id = id;
            Count = count;
            ReceiveDate = SharedTime.Instance.Now;
        }

        public Item(IItemInfo info)
        {
            Id = info.Id;
            Count = info.Count;
            // When the stored info has no receive date, the item is treated as received now rather
            // than left at DateTime's default.
            ReceiveDate = info.ReceiveDate ?? SharedTime.Instance.Now;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Item item))
            {
                return false;
            }

            return item.Id == Id && Count == item.Count;
        }

        public override int GetHashCode()
        {
            var hash = 13;
            // The hash starts at 13 and multiplies by 7 before adding each field, so the same id
            // with a different count usually hashes differently.
            hash = (7) * hash + Id.GetHashCode();
            hash = (7) * hash + Count.GetHashCode();

            return hash;
        }

        public virtual ItemInfo ToInfo()
        {
            return new NormalItemInfo
            {
                Id = Id,
                Count = Count,
                ReceiveDate = ReceiveDate
            };
        }
    }
}
