/*
 * Notice wrapping one corporation news entry at key 0.
 */
using MessagePack;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Abstract;

namespace SA.Shared.Logic.Transferable.Notices.Corporations
{
    [MessagePackObject]
    public sealed class CorporationNewsAddedNotice : Notice
    {
        public CorporationNewsAddedNotice()
        {
        }

        /// <summary>
        /// Stores the entry reference as given; a null entry is written as nil.
        /// </summary>
        public CorporationNewsAddedNotice(CorporationNewsEntryInfo item)
        {
            News = item;
        }

        [Key(0)]
        public CorporationNewsEntryInfo News { get; set; }
    }
}
