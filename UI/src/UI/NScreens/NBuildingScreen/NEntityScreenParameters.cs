/*
 * Identifies one entity by type and id for the entity screen, and marks the screen to open
 * regardless of UI limitations.
 */
using QUATELOR.Screens;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen
{
    public class NEntityScreenParameters : BaseScreenParameters
    {
        public string EntityType;
        public string EntityID;

        public NEntityScreenParameters(string entityType, string entityID)
        {
            IgnoreUILimitationsOnScreenOpening = true;
            EntityType = entityType;
            EntityID = entityID;
        }

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // Every comparison reports a difference, whatever the type and id, so two parameter
            // sets never count as the same.
            return ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }
    }
}
