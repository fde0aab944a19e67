/*
 * Base for custom items that carry a type id string and must build their own ItemParams; the info
 * constructor copies the type id after the Item base setup.
 */
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.Items
{
	using Parameters.GameParameters;

	public abstract class CustomItem : Item
	{
		/// custom item typeId
		public string TypeID;

		public abstract ItemParams GetItemParams();

		protected CustomItem()
		{
		}

		protected CustomItem(ICustomItemInfo info) : base(info)
		{
			TypeID = info.TypeId;
		}
	}
}
