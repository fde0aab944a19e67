using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class BuildingInfo
    {
        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Level { get; set; }
    }
}
