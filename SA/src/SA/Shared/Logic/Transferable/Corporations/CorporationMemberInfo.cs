/*
 * Transfer model for a corporation member. It extends BasicCorporationMemberInfo with contact,
 * power, salary flag, last online time, permissions, level, planet and avatar at keys 8 through
 * 15.
 */
#region

using System;
using MessagePack;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;

#endregion

namespace SA.Shared.Logic.Transferable.Corporations
{
    [MessagePackObject]
    public sealed class CorporationMemberInfo : BasicCorporationMemberInfo
    {
        public CorporationMemberInfo()
        {
        }

        [Key(8)]
        public long ContactId { get; set; }

        [Key(9)]
        public long Power { get; set; }

        [Key(10)]
        public bool CanRequestSalary { get; set; }

        [Key(11)]
        public DateTime LastOnline { get; set; }

        [Key(12)]
        public CorporationPermissions Permissions { get; set; }

        [Key(13)]
        public int MccLevel { get; set; }

        /// <summary>
        /// Nullable, so a member with no planet serializes as nil instead of a default PlanetId.
        /// </summary>
        [Key(14)]
        public PlanetId? PlanetId { get; set; }

        [Key(15)]
        public string AvatarUrl { get; set; }
    }
}
