using MessagePack;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// A chest holding items; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class CustomChestItemInfo : ItemInfo, ICustomChestItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public ItemInfo[] Items { get; set; }

        [Key(5)]
        public int Rank { get; set; }

        [Key(6)]
        public string League { get; set; }

        [Key(7)]
        public bool IsCorporate { get; set; }
    }
}
