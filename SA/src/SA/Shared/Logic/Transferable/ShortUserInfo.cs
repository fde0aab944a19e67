using MessagePack;

namespace SA.Shared.Logic.Transferable
{
    /// <summary>
    /// Minimal serializable user reference: integer id at key 0 and name at key 1.
    /// </summary>
    [MessagePackObject]
    public sealed class ShortUserInfo
    {
        public ShortUserInfo()
        {
        }

        [Key(0)]
        public int Id { get; set; }

        [Key(1)]
        public string Name { get; set; }
    }
}
