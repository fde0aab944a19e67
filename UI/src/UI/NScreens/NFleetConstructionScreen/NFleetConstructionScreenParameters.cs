/*
 * Holds the parameter objects for the building- and fleet-construction screens. The building
 * variant adds a specialization that defaults to Unknown. The fleet variant carries a unit id, a
 * specialization, the allowed unit categories and a header setup with the header shown. The fleet
 * variant decides whether two parameter sets are equal by unit id alone.
 */
using System.Collections.Generic;
using QUATELOR.Screens;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SpecializationType = SA.Shared.Logic.Parameters.GameParameters.BuildingParams.SpecializationType;
using UI.NScreens.NBuildingScreen;
using UI.NStandalones;
using UI.NStandalones.Header;

namespace UI.NScreens.NFleetConstructionScreen
{
    public class NBuildingConstructionScreenParameters : NEntityScreenParameters
    {
        public SpecializationType       Specialization;

        public NBuildingConstructionScreenParameters(string entityType, string entityID)
            : base(entityType, entityID)
        {
            // The specialization is not a constructor argument, so callers set it afterwards when
            // they need something other than Unknown.
            Specialization = SpecializationType.Unknown;
        }
    }

    public class NFleetConstructionScreenParameters : AbstractScreenParameters
    {
        public string UnitId;
        public List<CategoryType> AllowedCategories;
        public SpecializationType Specialization;
        

        public NFleetConstructionScreenParameters(string unitId, SpecializationType specialization, List<CategoryType> allowedCategories = null)
        {
            UnitId = unitId;
            Specialization = specialization;
            // A missing list becomes an empty list, so code that reads AllowedCategories never
            // sees null.
            AllowedCategories = allowedCategories ?? new List<CategoryType>();

            HeaderParameters = new HeaderStandaloneWidgetParams(false, true, HeaderStandaloneWidget.BackBtnState.Icon, HeaderStandaloneWidget.ResourcePanelState.Normal, HeaderStandaloneWidget.HomeButtonState.Normal)
            {
                Show = true
            };
        }

        protected override ScreenParametersCompareResult CompareWithImpl(AbstractScreenParameters screenParameters)
        {
            // This is a direct cast, so passing any other parameter type throws
            // InvalidCastException.
            var parameters = (NFleetConstructionScreenParameters)screenParameters;
            // Specialization and AllowedCategories are not compared. Two parameter sets for the
            // same unit with different categories count as equal.
            return parameters.UnitId == UnitId ? ScreenParametersCompareResult.I_AM_EQUAL : ScreenParametersCompareResult.I_AM_TOTALLY_DIFFERENT;
        }

    }
}
