/*
 * Carries resource and power changes to subscribers and implements both the listening and the
 * raising interface, so one instance can be handed out for both roles. The resource raisers are
 * virtual and the power raisers are not.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Client.Context
{
    public class BaseUserStateChangeEvents : IUserStateChangeEvents, IUserStateChangeEventRaiser
    {
        public event Action<Resources, AddResourcesReason> ResourcesIncomeEvent;
        public event Action<Resources, RemoveResourcesReason> ResourcesLossEvent;
        /// <summary>
        /// Each power event gets a user id and a power value. The three events are independent, and
        /// OnPowerDelta does not also raise income or loss.
        /// </summary>
        public event Action<int, long> PowerIncomeEvent;
        public event Action<int, long> PowerLossEvent;
        public event Action<int, long> PowerDeltaEvent;

        public virtual void OnResourcesIncome(Resources resources, AddResourcesReason reason)
        {
            ResourcesIncomeEvent?.Invoke(resources, reason);
        }

        public virtual void OnResourcesLoss(Resources resources, RemoveResourcesReason reason)
        {
            ResourcesLossEvent?.Invoke(resources, reason);
        }

        public void OnPowerIncome(int userId, long power)
        {
            PowerIncomeEvent?.Invoke(userId, power);
        }

        public void OnPowerLoss(int userId, long power)
        {
            PowerLossEvent?.Invoke(userId, power);
        }

        public void OnPowerDelta(int userId, long power)
        {
            PowerDeltaEvent?.Invoke(userId, power);
        }
    }
}
