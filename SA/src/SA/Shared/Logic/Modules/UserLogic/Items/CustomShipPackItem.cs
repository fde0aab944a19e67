/*
 * Defines a ship pack naming one ship id and an unsigned quantity. Its params describe an
 * auto-applied battle item carrying a single unit entry with that ship and count.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
    using Shared.Logic.Storable.UserLogic;
    using Parameters.GameParameters;

    public class CustomShipPackItem : CustomItem
    {
        public string ShipID;
        public uint Quantity;


        public CustomShipPackItem()
        {
        }

        public CustomShipPackItem(string shipID, uint quantity)
        {
            ShipID = shipID;
            Quantity = quantity;
            // Unlike the other packs, this sets the item Count to the ship quantity.
            Count = (int) quantity;
            // The id joins the ship id and the quantity, giving "CustomShip_<shipID>_<quantity>".
            Id = "CustomShip_" + shipID + "_" + quantity;
            TypeID = "CustomShip";
        }

        public CustomShipPackItem(CustomShipPackIteminfo info) : base(info)
        {
            ShipID = info.ShipId;
            Quantity = info.Quantity;
        }

        public override ItemParams GetItemParams()
        {
            // The single unit entry reuses the ship id, with the quantity cast to int for its
            // count.
            var unit = new UnitInfo
            {
                Id = ShipID,
                Count = (int) Quantity
            };
            ItemParams item = new CustomItemParams
            {
                Id = Id,
                TypeID = TypeID,
                Type = ItemParams.ItemType.Battle,
                Units = new[] {unit},
                Quantity = Quantity,
                Affected = ShipID,
                MeasureType = MeasureType.None,
                Icon = TypeID,
                AutoApply = true
            };

            return item;
        }

        public override ItemInfo ToInfo()
        {
            // ReceiveDate is not carried into the info; ship id, quantity, ids and Count are.
            return new CustomShipPackIteminfo()
            {
                ShipId = ShipID,
                Quantity = Quantity,
                TypeId = TypeID,
                Id = Id,
                Count = Count
            };
        }
    }
}
