/*
 * Looks up basic corporation member info for one user id.
 */
using SA.Shared.Logic.Storable.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context {
    public interface ICorporationMemberInfoProvider {
        BasicCorporationMemberInfo GetInfo(int userId);
    }
}
