/*
 * Reports whether the current user's planet has any building with the given specialization. The
 * method is static, so no component instance is needed.
 */
using System.Linq;
using SA.Shared.Logic.Parameters.GameParameters;
using UnityEngine;
using SA.Shared.Logic.Parameters;

namespace UI.NScreens.NLocalMapScreen
{
    public class BuildingExistsHelper : MonoBehaviour
    {
        public static bool CheckIfBuildingExists(BuildingParams.SpecializationType buildingType)
        {
            return GameClient.Instance.User.Planets.Planet.Buildings.Any(z => z.Value.Params.Specialization == buildingType);
        }
    }
}
