using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.World.Corporations
{
    /// <summary>
    /// Search filter for recommended corporations: the user's region and power; the keys follow
    /// its generated formatter.
    /// </summary>
    [MessagePackObject]
    public struct RecommendedCorporationSearchInfo
    {
        [Key(0)]
        public Regions RegionCode { get; set; }

        [Key(1)]
        public long UserPower { get; set; }
    }
}
