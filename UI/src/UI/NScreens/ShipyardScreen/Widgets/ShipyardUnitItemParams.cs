/*
 * Carries a unit id as the base Value, plus the item's index in the shipyard list, which the item
 * reports back on click.
 */
using UI.NScreens.ShipyardScreen.States;

namespace UI.NScreens.ShipyardScreen.Widgets
{   
    public class ShipyardUnitItemParams : ViewParams<string>
    {
        public ShipyardUnitItemParams(string unitId, int index)
            :base(unitId)
        {
            Index = index;
        }

        public int Index
        {
            get; private set;
        }
    }
}
