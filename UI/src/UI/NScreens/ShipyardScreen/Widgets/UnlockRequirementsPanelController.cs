/*
 * Looks up the unit parameters for the given id once, at construction, so the requirements panel
 * can query that unit's prerequisites.
 */
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnlockRequirementsPanelController
    {
        public UnitParams Unit { get; private set; }
        
        public bool HasUnits { get; private set; }

        public UnlockRequirementsPanelController(string unitId)
        {
            Unit = SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.GetUnitParams(unitId);
        }
    }
}
