/*
 * Models one technology research as a timed action for a planet. It can be created new from
 * technology parameters, or restored from a stored ResearchInfo, in which case the parameters are
 * looked up again by id and level. ToInfo writes it back into a ResearchInfo. The IsApplied flag
 * only moves from false to true.
 */
using System;

using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Commands.Results;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Technologies
{
    public sealed class Research : ActionEntity<Research, TechnologyParams, ResearchInfo>, IApplicableEntity
    {
        #region constructors

        /// <summary>
        /// Starts a new research. Passing null as the info tells the base class there is no stored
        /// timeline state to restore.
        /// </summary>
        public Research(
            PlanetId planetId,
            TechnologyParams technologyParams,
            Action<Research> onResearchDone,
            IUserTimelineController timelineController)
            : base(
                timelineController,
                planetId,
                technologyParams,
                onResearchDone,
                null)
        {
        }

        /// <summary>
        /// Restores a research from saved data. The same info object goes to the base class so that
        /// it can rebuild its timeline state from it.
        /// </summary>
        public Research(
            ResearchInfo researchInfo,
            Action<Research> onResearchDone,
            IUserTimelineController timelineController)
            : base(
                timelineController,
                researchInfo.InfoPlanetId,
                GetParams(researchInfo),
                onResearchDone,
                researchInfo)
        {
        }

        #endregion

        #region overrides

        public override BoostableEntityType BoostableType
        {
            get
            {
                return BoostableEntityType.Research;
            }
        }
        #endregion

        public bool IsApplied { get; private set; }

        public ApplicableEntityType ApplicableType
        {
            get { return ApplicableEntityType.Research; }
        }

        protected override TimelineCompletionType CompletionType
        {
            get { return TimelineCompletionType.LocalWaitForRemote; }
        }

        #region Serializing and Desiarializing

        public override ResearchInfo ToInfo()
        {
            var res = new ResearchInfo
            {
                TechnologyId = Params.Id,
                TechnologyLevel = Params.Level,
            };

	        // Fills the base class's timeline fields into the result. Without this, a research
	        // restored through the second constructor would come back with no timeline state.
	        SetTimelineEntityInfo(res);

            return res;
        }
        #endregion

        /// <summary>
        /// Nothing in this class sets the flag back to false.
        /// </summary>
        public void SetApplied()
        {
            IsApplied = true;
        }
        #region Utilities

        /// <summary>
        /// This is static because it runs inside the base-constructor call, before the instance
        /// exists.
        /// </summary>
        private static TechnologyParams GetParams(ResearchInfo researchInfo)
        {
            return GameParameters.GameParams.Instance.GetTechnology(researchInfo.TechnologyId, researchInfo.TechnologyLevel);
        }
        #endregion
    }
}
