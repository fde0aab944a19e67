/*
 * Item parameters paired with a mutable count and highlight flag, which list rows read and update.
 */
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.NShopScreen
{
	public class ItemStack
	{
		public readonly ItemParams Params;

		public bool IsHighlighted;

		public int Count;

		public ItemStack(ItemParams itemParams, int count)
		{
			Params = itemParams;
			Count = count;
		}
	}
}
