/*
 * Holds the commander, user and store that the corporation action classes share, and gives them
 * local checks. The membership and permission tests read User.Corporations and make no server
 * call. EventProcessor is read through User each time it is accessed.
 */
using JetBrains.Annotations;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Protocol;

namespace SA.Shared.Client.Corporations
{
    public abstract class CorporationActionsBase
    {
        [NotNull]
        protected readonly CorporationCommander CorporationCommander;

        [NotNull]
        protected readonly User User;

        [NotNull]
        protected readonly ClientCorporationStore Store;

        [NotNull]
        protected CorporationEventProcessor EventProcessor => User.CorporationEventProcessor;

        protected CorporationActionsBase(CorporationCommander corporationCommander, User user,
            ClientCorporationStore store)
        {
            CorporationCommander = corporationCommander;
            User = user;
            Store = store;
        }

        protected bool CanManageMembers => User.Corporations.Permissions.HasPermissions(CorporationPermissions.ManageMembers);
        protected bool CanManageEfficiencyTiers => User.Corporations.Permissions.HasPermissions(CorporationPermissions.ManageEfficiencyTiers);

        protected VoidResult IsMember()
        {
            // This returns a VoidResult rather than a bool so callers can pass a failure straight
            // to their callback. The ErrorCode becomes a failed VoidResult through the cast.
            return User.Corporations.InCorporation
                ? VoidResult.CreateSuccess()
                : (VoidResult)ErrorCode.Corporation_NotAMember;
        }
    }
}
