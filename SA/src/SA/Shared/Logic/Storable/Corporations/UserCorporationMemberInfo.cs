/*
 * Pairs a user's corporation rank with their permissions, stored by MessagePack under keys 0 and
 * 1.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// The user's own rank and permissions in the corporation.
    /// </summary>
    [MessagePackObject]
    public sealed class UserCorporationMemberInfo
    {
        /// <summary>
        /// The parameterless constructor leaves rank and permissions at their type defaults until
        /// they are assigned.
        /// </summary>
        public UserCorporationMemberInfo()
        {
        }

        public UserCorporationMemberInfo(CorporationRank rank, CorporationPermissions permissions)
        {
            Rank = rank;
            Permissions = permissions;
        }

        [Key(0)]
        public CorporationRank Rank { get; set; }

        [Key(1)]
        public CorporationPermissions Permissions { get; set; }
    }
}
