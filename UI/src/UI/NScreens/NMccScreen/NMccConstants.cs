/*
 * Resource paths of the prefabs for planet, ships sublist, ship and flight items on the Mcc
 * screen, kept as compile-time constants.
 */
namespace UI.NScreens.NMccScreen
{
    public static class NMccConstants
    {
        public const string PlanetItemPrefabPath = "QUATELORScreens/MccScreen/WidgetPlanetItem";
        public const string ShipsSublistItemPrefabPath = "QUATELORScreens/MccScreen/WidgetShipsSublistItem";
        public const string ShipItemPrefabPath = "QUATELORScreens/MccScreen/WidgetShipItem";
        public const string FlightItemPrefabPath = "QUATELORScreens/MccScreen/Widgets/Prefab_FlightItemV2";
    }
}
