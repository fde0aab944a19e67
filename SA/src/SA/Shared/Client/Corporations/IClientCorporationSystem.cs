/*
 * Declares the client corporation system as four read-only parts: actions, management, and two
 * warning sources, one general and one for management.
 */
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;

namespace SA.Shared.Client.Corporations
{
    public interface IClientCorporationSystem
    {
        CorporationActions Actions { get; }
        CorporationManagement Management { get; }
        ICorporationWarnings CorporationWarnings { get; }
        ICorporationManagementWarnings CorporationManagementWarnings { get; }
    }
}
