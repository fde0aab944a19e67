/*
 * Notice carrying a single new name string at key 0, null until it is set.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class ChangeNicknameNotice : Notice
    {
        public ChangeNicknameNotice()
        {
        }

        [Key(0)]
        public string NewName { get; set; }
    }
}
