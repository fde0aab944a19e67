/*
 * Declares raisers for resource gains and losses, each with its own reason enum. It also declares
 * raisers for power changes, reported per user id as long values.
 */
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface IUserStateChangeEventRaiser
    {
        #region Event raisers

        void OnResourcesIncome(Resources   resources, AddResourcesReason reason);
        void OnResourcesLoss(Resources     resources, RemoveResourcesReason reason);
        void OnPowerIncome(int   userId, long power);
        void OnPowerLoss(int     userId, long power);
        void OnPowerDelta(int    userId, long power);

        #endregion
    }
}
