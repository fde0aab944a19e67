using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class CorporationNewsEntryInfo
    {
        [Key(0)]
        public string Message { get; set; }

        [Key(1)]
        public DateTime Time { get; set; }

        [Key(2)]
        public int AuthorUserId { get; set; }

        [Key(3)]
        public int Id { get; set; }
    }
}
