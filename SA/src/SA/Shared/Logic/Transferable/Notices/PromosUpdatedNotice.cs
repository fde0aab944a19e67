/*
 * Notice listing promos to add as full info objects and promos to remove as strings;
 * PromoBoughtNotice extends it with key 2.
 */
using MessagePack;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public class PromosUpdatedNotice : Notice
    {
        public PromosUpdatedNotice()
        {
        }

        [Key(0)]
        public UserPromoFullInfo[] ToAdd { get; set; }

        [Key(1)]
        public string[] ToRemove { get; set; }
    }
}
