/*
 * Extends Group with a private flag and members, continuing its keys at 3 and 4.
 */
using MessagePack;

namespace SA.Messenger.Models
{
    [MessagePackObject(keyAsPropertyName: false)]
    public class ContactGroup : Group
    {
        [Key(3)]
        public bool Private { get; set; }

        [Key(4)]
        public Contact[] Contacts { get; set; }
    }
}
