/*
 * Pairs an item with a Count field that is copied from the item once, in the constructor.
 */
using SA.Shared.Logic.Modules.UserLogic.Items;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenOfferItemModel
	{
		public Item Item { get; private set; }
		public int Count;

		public NPromoOffersScreenOfferItemModel(Item item)
		{
			Item = item;
			Count = Item.Count;
		}
	}
}
