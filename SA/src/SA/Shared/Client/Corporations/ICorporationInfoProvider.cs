/*
 * Declares access to the current corporation and to the current member's info within it.
 */
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Client.Corporations
{
    public interface ICorporationInfoProvider
    {
        MemberCorporationInfo GetCurrentCorporation();
        CorporationMemberInfo GetCurrentMemberInfo();
    }
}
