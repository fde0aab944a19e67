/*
 * Base serializable group with id, unique id and caption at keys 0 to 2; ContactGroup continues
 * from key 3.
 */
using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class Group
    {
        [Key(0)]
        public long GroupId { get; set; }

        [Key(1)]
        public string UniqueId { get; set; }

        [Key(2)]
        public string Caption { get; set; }
    }
}
