using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Storable.Planet
{
    /// <summary>
    /// Resource items worth a credit amount; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public sealed class AutoCountResourcePackInfo : ItemInfo, ICustomItemInfo
    {
        [Key(3)]
        public string TypeId { get; set; }

        [Key(4)]
        public uint CreditWorth { get; set; }

        [Key(5)]
        public uint PackTier { get; set; }

        [Key(6)]
        public Resources.Type Type { get; set; }
    }
}
