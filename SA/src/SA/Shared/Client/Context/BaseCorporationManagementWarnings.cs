/*
 * Raises three corporation-management events, one per method. The request-canceled method wraps
 * the user id and name into a CorporationRequestCanceledEventArgs object, while the other two pass
 * their arguments straight through.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;

namespace SA.Shared.Client.Context
{
    public class BaseCorporationManagementWarnings : ICorporationManagementWarnings, ICorporationManagementWarningRaiser
    {
        public event Action<CorporationRequestCanceledEventArgs> CorporationRequestCanceledEvent;
        public event Action<int> RemovedFromCorporationEvent;
        public event Action<int, string> CorporationRequestAcceptedEvent;

        public virtual void OnCorporationRequestCanceled(int userId, string userName){
            // The event is read once into a local so the null check and the call use the same
            // delegate; ?. also skips building the event-args object when nothing is subscribed.
            var handler = CorporationRequestCanceledEvent;
            handler?.Invoke(new CorporationRequestCanceledEventArgs(userId, userName));
        }

        public virtual void OnRemovedFromCorporation(int userId)
        {
            var handler = RemovedFromCorporationEvent;
            handler?.Invoke(userId);
        }

        public void OnCorporationRequestAccepted(int userId, string name)
        {
            var handler = CorporationRequestAcceptedEvent;
            handler?.Invoke(userId, name);
        }
    }
}
