/*
 * Exposes the events for the same resource and power changes, each with the argument types of its
 * raiser.
 */
using System;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface IUserStateChangeEvents
    {
        #region Events

        event Action<Resources, AddResourcesReason>      ResourcesIncomeEvent;
        event Action<Resources, RemoveResourcesReason>   ResourcesLossEvent;
        /// <summary>
        /// The three power events share the signature of an int user id and a long power value.
        /// Only the event a subscriber attaches to tells income, loss and delta apart.
        /// </summary>
        event Action<int, long>                          PowerIncomeEvent;
        event Action<int, long>                          PowerLossEvent;
        event Action<int, long>                          PowerDeltaEvent;

        #endregion
    }
}
