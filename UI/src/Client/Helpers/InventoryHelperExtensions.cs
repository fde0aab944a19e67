/*
 * Adds inventory extensions: a flag-subset test on item sources and a tolerant per-resource amount
 * comparison.
 */
using System;
using SA.Shared.Logic.Parameters;
using UI.NScreens.NShopScreen;
using ResourceType = SA.Shared.Logic.Storable.UserLogic.Resources.Type;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace Client.Helpers
{
    public static class InventoryHelperExtensions
    {
        /// <summary>
        /// True only when every bit in element is also set in itemsFrom, so an element with no bits
        /// always matches.
        /// </summary>
        public static bool Contains(this InventoryHelper.ItemsFrom itemsFrom, InventoryHelper.ItemsFrom element) => (itemsFrom & element) == element;

        public static bool SameAmount(this ItemStack itemStack, GameParameters.ItemParams itemParams, ResourceType resType)
        {
            double own = itemStack.Params.Resources.GetValue(resType);
            double cost = itemParams.Resources.GetValue(resType);
            // The literal 1e-7f is widened to double, so differences under about 1e-7 count as
            // equal.
            return Math.Abs(own - cost) < 1e-7f;
        }
    }
}
