/*
 * Notice carrying only an integer event id at key 0.
 */
using MessagePack;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices
{
    [MessagePackObject]
    public sealed class DailyEventStartedNotice : Notice
    {
        public DailyEventStartedNotice()
        {
        }

        [Key(0)]
        public int EventId { get; set; }
    }
}
