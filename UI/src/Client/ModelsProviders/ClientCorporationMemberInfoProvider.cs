/*
 * Answers member-info requests only for the current corporation member. It returns the info from
 * the client's corporation system when its user id matches the requested one, and null for any
 * other id or when there is no info.
 */
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Utilities;

namespace Client.ModelsProviders
{
    public class ClientCorporationMemberInfoProvider : ICorporationMemberInfoProvider
    {
        public SA.Shared.Logic.Storable.Corporations.BasicCorporationMemberInfo GetInfo(int userId)
        {
            CorporationMemberInfo info = GameClient.Instance.CorporationSystem.GetCurrentMemberInfo();

            if (info == null || info.UserId != userId)
                return null;

            return info;
        }
    }
}
