using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// Stored form; the keys follow its generated formatter.
    /// </summary>
    [MessagePackObject]
    public class CorporationNewsInfo
    {
        [Key(0)]
        public CorporationNewsEntryInfo Actual { get; set; }

        [Key(1)]
        public List<CorporationNewsEntryInfo> History { get; set; }

        [Key(2)]
        public int NextId { get; set; }
    }
}
