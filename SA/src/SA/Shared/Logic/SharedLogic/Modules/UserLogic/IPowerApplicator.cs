/*
 * Adjusts a long value by a BoostTypes bonus for a given entity id.
 */
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.SharedLogic.Modules.UserLogic
{
    public interface IPowerApplicator
    {
        long ApplyTo(long value, BoostTypes bonusType, string entityId);
    }
}
