using System;
using MessagePack;

namespace SA.Shared.Logic.Storable.Corporations
{
    /// <summary>
    /// A corporation the user was a member of, with the time of joining and of leaving.
    /// </summary>
    [MessagePackObject]
    public sealed class HistoricalCorporationInfo
    {
        public HistoricalCorporationInfo()
        {
        }

        public HistoricalCorporationInfo(string name, string tag, DateTime timeJoined, DateTime timeLeft)
        {
            Name = name;
            Tag = tag;
            TimeJoined = timeJoined;
            TimeLeft = timeLeft;
        }

        [Key(0)]
        public string Name { get; set; }

        [Key(1)]
        public string Tag { get; set; }

        [Key(2)]
        public DateTime TimeJoined { get; set; }

        [Key(3)]
        public DateTime TimeLeft { get; set; }
    }
}
