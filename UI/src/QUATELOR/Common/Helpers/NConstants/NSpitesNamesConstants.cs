/*
 * Holds sprite names as string constants, so UI code can set icons, tabs, buttons and item
 * backgrounds without repeating literals. Several pairs of constants hold the same sprite name
 * under different names.
 */
namespace QUATELOR.Common.Helpers.NConstants
{
    public static class NSpitesNamesConstants
    {
        /// <summary>
        /// The four GIFT_ICON_ constants hold the same values as Ore_L, MM_L, AM_L and Premium_L
        /// below. Each is a separate constant, so editing one leaves its twin unchanged.
        /// </summary>
        public const string GIFT_ICON_ORE          = "content_resource_metal_L";
        public const string GIFT_ICON_META_MATERIAL= "content_resource_poly_L";
        public const string GIFT_ICON_ANTI_MATERIAL= "content_resource_am_L";
        public const string GIFT_ICON_PREMIUM      = "content_resource_credits_L";
        /// <summary>
        /// Active and inactive tab sprites differ only in the active/inactive word, and the two
        /// common buttons differ only in their colour suffix.
        /// </summary>
        public const string TAB_ACTIVE             = "common_tab_active_1";
        public const string TAB_INACTIVE           = "common_tab_inactive_1";
        public const string COMMON_BTN_GREEN       = "common_btn_green";
        public const string COMMON_BTN_GREY        = "common_btn_grey";
        public const string AM_L                   = "content_resource_am_L";
        public const string MM_L                   = "content_resource_poly_L";
        public const string Ore_L                  = "content_resource_metal_L";
        public const string Premium_L              = "content_resource_credits_L";
        public const string Military_M             = "common_icon_military_medium";
        public const string Defense_M              = "common_icon_shield_medium";
        public const string Civil_M                = "common_icon_civil_m";
        public const string IconEye                = "common_icon_eye";
        public const string IconFleetFlight        = "common_icon_fleetFlightWhite_big";
        public const string Item_L                 = "baseScreen_notify02_icon01";

        /// <summary>
        /// Item backgrounds follow common_panel_item_ plus a colour word plus _bg. Armour sprites
        /// end in a rarity word instead.
        /// </summary>
        public const string ItemBackgroundDeactivated = "common_panel_item_deactivated_bg";
        public const string ItemBackgroundCommon      = "common_panel_item_green_bg";
        public const string ItemBackgroundUncommon    = "common_panel_item_blue_bg";
        public const string ItemBackgroundRare        = "common_panel_item_red_bg";
        public const string ArmorItemCommon           = "content_shopitem_boost_armor_Common";
        public const string ArmorItemRare             = "content_shopitem_boost_armor_Rare";
        public const string ArmorItemUncommon         = "content_shopitem_boost_armor_Uncommon";
        public const string PremiumCurrencyItemBackground = "common_panel_item_gold_bg";
        public const string UnitItemBackground        = "common_panel_item_ship_blue_bg";
    }
}
