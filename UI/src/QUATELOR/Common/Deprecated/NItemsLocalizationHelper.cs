using System;
using System.Globalization;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using UI.Helpers;
using ResourceType = SA.Shared.Logic.Storable.UserLogic.Resources.Type;

namespace QUATELOR.Common.Deprecated
{
    /// <summary>
    /// Localized texts of items: name and info by item id ("item_name_" / "item_info_"), the
    /// amount an item gives, and the names of the boosts and resources items carry.
    /// </summary>
    public static class NItemsLocalizationHelper
    {
        private const string ItemNameKey = "item_name_";
        private const string ItemInfoKey = "item_info_";
        private const string ResourceKey = "common_resource_";

        public static string GetItemName(ItemParams item)
        {
            return NLocaleSystem.GetString(ItemNameKey + item.Id);
        }

        /// <summary>
        /// The item's info text with its {quantity} and {duration} filled in; other placeholders
        /// (such as {affected}) are left for the caller.
        /// </summary>
        public static string GetItemInfo(ItemParams item)
        {
            return NLocaleSystem.GetString(ItemInfoKey + item.Id)
                .Replace("{quantity}", GetItemQuantityString(item))
                .Replace("{duration}", CommonUIHelpers.TimeToString(item.BuffDuration, NFormatHelperEnums.ValueFormatTime.Default));
        }

        /// <summary>
        /// How much the item gives, in its measure: a percentage ("15 %"), a time span (the
        /// quantity is in seconds) or a plain number; empty when the item has no quantity.
        /// </summary>
        public static string GetItemQuantityString(ItemParams item)
        {
            if (item.Quantity <= 0)
            {
                return string.Empty;
            }

            switch (item.MeasureType)
            {
                case MeasureType.Percentage:
                    return item.Quantity.ToString("0.#", CultureInfo.InvariantCulture) + " %";
                case MeasureType.Time:
                    return CommonUIHelpers.TimeToString(TimeSpan.FromSeconds(item.Quantity), NFormatHelperEnums.ValueFormatTime.Default);
                default:
                    return item.Quantity.ToString("0.#", CultureInfo.InvariantCulture);
            }
        }

        public static string GetBoostTypeName(BoostTypes type)
        {
            return CommonUIHelpers.GetBuffName(type);
        }

        public static string GetBoostTypeDescription(BoostTypes type)
        {
            return CommonUIHelpers.GetBuffDescription(type);
        }

        /// <summary>
        /// A resource pack's text: the amount and the resource's name, e.g. "5 000 Metal".
        /// </summary>
        public static string GetResourceItemName(ResourceType resourceType, int quantity)
        {
            return quantity.ToString("#,0", CultureInfo.InvariantCulture).Replace(",", " ") + " " +
                   NLocaleSystem.GetString(ResourceKey + resourceType.ToString().ToLower());
        }
    }
}
