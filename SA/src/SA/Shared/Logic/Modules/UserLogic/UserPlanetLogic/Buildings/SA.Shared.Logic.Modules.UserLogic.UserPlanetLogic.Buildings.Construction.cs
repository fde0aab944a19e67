/*
 * A timeline-driven construction of one building level. It is created fresh from BuildingParams or
 * restored from a saved ConstructionInfo. It is saved back with the building id and level, plus
 * the timeline fields shared with the base class.
 */
using JetBrains.Annotations;
using System;
using SA.Common;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public sealed class Construction : ActionEntity<Construction, BuildingParams, ConstructionInfo>
    {
        public Construction(PlanetId planetId, BuildingParams buildingParams,
            [NotNull] Action<Construction> onConstructionDone, [NotNull] IUserTimelineController timelineController)
            : base(timelineController, planetId, buildingParams, onConstructionDone, null)
        {}

        /// <summary>
        /// The params are resolved from the saved BuildingId and Level. The info object itself goes
        /// to the base class, where the fresh constructor passes null instead.
        /// </summary>
        public Construction(ConstructionInfo constructionInfo, [NotNull] Action<Construction> onConstructionDone, [NotNull] IUserTimelineController timelineController)
            : base(timelineController, constructionInfo.InfoPlanetId, GetParams(constructionInfo), onConstructionDone, constructionInfo)
        {}

        public override BoostableEntityType BoostableType => BoostableEntityType.Construction;
        protected override TimelineCompletionType CompletionType  => TimelineCompletionType.LocalWaitForRemote;

        public override ConstructionInfo ToInfo()
        {
            // The saved level is that of the params this construction was created with.
            // SetTimelineEntityInfo then fills the base timeline fields on the same object.
            var ret = new ConstructionInfo() { BuildingId = Id, Level = Params.Level};
            SetTimelineEntityInfo(ret);

            return ret;
        }

        private static BuildingParams GetParams(ConstructionInfo constructionInfo)
        {
            return GameParams.Instance.GetBuilding(constructionInfo.BuildingId, constructionInfo.Level);
        }
    }
}
