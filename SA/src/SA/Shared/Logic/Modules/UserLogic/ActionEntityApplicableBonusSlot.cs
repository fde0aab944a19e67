/*
 * A bonus slot that is free only if the base checks pass and it is either empty or holds an
 * already applied entity.
 */
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class ActionEntityApplicableBonusSlot<T, TInfo> : ActionEntityBonusSlot<T, TInfo>
        where T : ActionEntity<TInfo>, IApplicableEntity
        where TInfo : ActionEntityInfo
    {
        public override bool IsFree => base.IsFree && (Entity == null || Entity.IsApplied);
    }
}
