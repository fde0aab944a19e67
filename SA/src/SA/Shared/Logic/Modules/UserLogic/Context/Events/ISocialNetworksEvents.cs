/*
 * Exposes one event with no arguments for a Facebook group visit.
 */
using System;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events
{
    public interface ISocialNetworksEvents
    {
        #region Events

        event Action FaceBookGroupVisited;

        #endregion
    }
}
