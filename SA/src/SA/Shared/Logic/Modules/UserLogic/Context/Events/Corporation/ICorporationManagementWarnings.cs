/*
 * Exposes one event that carries a cancelled corporation request as a single
 * CorporationRequestCanceledEventArgs rather than as a separate id and name.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
    public interface ICorporationManagementWarnings
    {
        #region Events

        event Action<CorporationRequestCanceledEventArgs> CorporationRequestCanceledEvent;

        #endregion
    }
}
