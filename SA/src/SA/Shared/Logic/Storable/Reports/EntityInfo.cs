/*
 * An id and integer value pair, serialized at keys 0 and 1, used in report lists.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.Reports
{
    [MessagePackObject(false)]
    public class EntityInfo
    {
        public EntityInfo() { }

        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Value { get; set; }
    }
}
