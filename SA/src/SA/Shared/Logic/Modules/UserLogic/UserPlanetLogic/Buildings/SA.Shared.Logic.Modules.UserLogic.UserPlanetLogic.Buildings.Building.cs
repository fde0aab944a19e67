/*
 * Wraps one BuildingParams entry and exposes its id and level. It looks up the neighbouring levels
 * in GameParams and converts to and from BuildingInfo.
 */
using JetBrains.Annotations;
using System;
using SA.Common;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public sealed class Building
    {
        public Building(BuildingParams buildingParams)
        {
            SetParams(buildingParams);
        }

        public Building([NotNull] BuildingInfo info)
        {
            // A null lookup result throws NullReferenceException, naming buildingParams, instead
            // of leaving Params null.
            var buildingParams = GameParams.Instance.GetBuildingOrMaxLevel(info.Id, info.Level);

            if (buildingParams == null)
            {
                throw new NullReferenceException(nameof(buildingParams));
            }

            SetParams(buildingParams);
        }

        public BuildingParams Params { get; private set; }

        public string Id => Params.Id;
        
        public int    Level => Params.Level;

        /// <summary>
        /// Both neighbours are looked up on every access and never cached. The level changes only
        /// when SetParams replaces Params.
        /// </summary>
        public BuildingParams ParamsNext => GameParams.Instance.GetBuilding(Params.Id, Level + 1);

        public BuildingParams ParamsPrevious => GameParams.Instance.GetBuilding(Params.Id, Level - 1);

        public void SetParams(BuildingParams buildingParams)
        {
            Params = buildingParams;
        }

        /// <summary>
        /// Only Id and Level are saved. Loading rebuilds the full params from GameParams.
        /// </summary>
        public BuildingInfo ToInfo() => new BuildingInfo {Id = Params.Id, Level = Level};
    }
}
