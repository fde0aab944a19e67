/*
 * Copies the corporation id, flag, name and tag from a user's corporation info into a new public
 * corporation info. Any other members of the new object keep their defaults.
 */
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace Client.Extensions
{
    public static class UserExtensions
    {
        public static PublicCorporationInfo ToPublicInfo(this UserCorporationInfo userCorporationInfo)
        {
            PublicCorporationInfo info = new PublicCorporationInfo()
                                         {
                                             CorporationId = userCorporationInfo.CorporationId,
                                             Flag = userCorporationInfo.Flag,
                                             Name = userCorporationInfo.Name,
                                             Tag = userCorporationInfo.Tag
                                         };

            // A new object is built on each call, so callers may change it without touching the
            // source object.
            return info;
        }
    }
}
