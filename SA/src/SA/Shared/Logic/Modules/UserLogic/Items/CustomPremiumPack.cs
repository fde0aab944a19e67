/*
 * Defines a premium pack given by an unsigned quantity. Its id is derived from that quantity, and
 * its params describe a premium item marked to apply automatically.
 */
using System;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    using UserLogic;
    using Parameters.GameParameters;
    using Commands.Results;

    public class CustomPremiumPack : CustomItem
    {
        public uint Quantity;


        public CustomPremiumPack()
        {
        }

        public CustomPremiumPack(uint quantity)
        {
            Quantity = quantity;
            // The id is built from the quantity, so 30 gives "CustomPrem_30". This constructor
            // leaves TypeID unset.
            Id = "CustomPrem_" + quantity;
        }

        /// <summary>
        /// Only Quantity is read from the info, and the id is rebuilt from it, because this calls
        /// the quantity constructor instead of base(info).
        /// </summary>
        public CustomPremiumPack(CustomPremiumPackInfo info) : this(info.Quantity)
        {
        }

        public override ItemInfo ToInfo()
        {
            return new CustomPremiumPackInfo()
            {
                Count = Count,
                Id = Id,
                ReceiveDate = ReceiveDate,
                Quantity = Quantity,
                TypeId = TypeID
            };
        }

        public override ItemParams GetItemParams()
        {
            // The params carry only the quantity, the premium type and the auto-apply flag; the id
            // is not included.
            return new ItemParams()
            {
                Quantity = Quantity,
                AutoApply = true,
                Type = ItemParams.ItemType.Premium
            };
        }
    }
}
