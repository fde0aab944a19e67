/*
 * Specialises the generic slot provider for research, with extra bonus slots tied to the
 * ResearchesBonusSlot boost and saved research loaded through the user's Technologies module.
 */
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings
{
    public class ResearchesBuilding : ActionEntitySlotProvider<ActionEntitySlot<Research, ResearchInfo>, ActionEntityBonusSlot<Research, ResearchInfo>, Research, ResearchInfo>
    {
        public ResearchesBuilding(UserPlanet planet)
            : base(planet, BoostTypes.ResearchesBonusSlot)
        {

        }

        protected override Research LoadActionEntity(ResearchInfo info)
        {
            return User.Technologies.LoadResearch(info);
        }

        public IEnumerable<ResearchSlotInfo> GetSlotsInfo()
        {
            // Only occupied slots whose research is not yet completed are reported, each filled
            // into a new ResearchSlotInfo.
            return Slots
                .Where(s => s.Entity != null && !s.IsCompleted)
                .Select(s => s.SetInfo(new ResearchSlotInfo()));
        }
    }
}
