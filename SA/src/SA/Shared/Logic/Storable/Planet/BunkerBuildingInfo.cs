using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class BunkerBuildingInfo
    {
        [Key(0)]
        public FleetInfo FleetBunkerHidden { get; set; }
    }
}
