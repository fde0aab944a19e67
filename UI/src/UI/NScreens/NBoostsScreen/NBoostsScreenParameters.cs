/*
 * Carries the stacks to list and the item parameters whose buff type picks the category title,
 * description and icon; both are set only in the constructor.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NLocalMapScreen;
using UI.NScreens.NShopScreen;

namespace UI.NScreens.NBoostsScreen
{
    public class NBoostsScreenParameters : BaseScreenParameters
    {
        public List<ItemStack> Items { get; private set;}
        public ItemParams ItemParams { get; private set; }

        public NBoostsScreenParameters(List<ItemStack> items, ItemParams itemParams)
            :base(true, false)
        {
            Items = items;
            ItemParams = itemParams;
        }
    }
}
