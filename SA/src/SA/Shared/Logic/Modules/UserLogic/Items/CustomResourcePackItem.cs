/*
 * Defines a resource pack item given by a resource type and an amount. Its params describe a
 * resource item whose resources come from that type and amount.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using Storable.UserLogic;
	using Parameters.GameParameters;

	public class CustomResourcePackItem : CustomItem
	{
		public Resources.Type Type;
		public int Quantity;


		public CustomResourcePackItem()
		{
		}

		public CustomResourcePackItem(Resources.Type type, int quantity)
		{
			Type = type;
			Quantity = quantity;
			// The id joins type and amount, so 500 of a type gives "CustomResource_<type>_500";
			// the type id is a fixed string.
			Id = "CustomResource_" + type + "_" + quantity;
			TypeID = "CustomResource";
		}

		/// <summary>
		/// Type and Quantity are taken from the info; the id and type id come from the base info
		/// constructor.
		/// </summary>
		public CustomResourcePackItem(CustomResourcePackIteminfo info) : base(info)
		{
			Type = info.Type;
			Quantity = info.Quantity;
		}

		public override ItemParams GetItemParams()
		{
			// Affected holds the enum name of the resource type, and the icon reuses the type id.
			ItemParams item = new CustomItemParams
			{
				Id = Id,
				TypeID = TypeID,
				Type = ItemParams.ItemType.Resource,
				Resources = Resources.Create(Type, Quantity),
				Affected = Type.ToString(),
				MeasureType = MeasureType.None,
				Icon = TypeID
			};
			return item;
		}

		public override ItemInfo ToInfo()
		{
			// The info carries type, amount, both ids and Count; ReceiveDate is not included.
			return new CustomResourcePackIteminfo()
			{
				Type = Type,
				Quantity = Quantity,
				TypeId = TypeID,
				Id = Id,
				Count = Count
			};
		}
	}
}
