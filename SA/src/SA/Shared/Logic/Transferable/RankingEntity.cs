/*
 * Abstract root of ranking entries, serialized as a union whose four tags select daily event or
 * league entries for corporations or users. Its abstract members are all marked ignored, so the
 * base itself contributes no keys to the payload.
 */
using MessagePack;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Transferable
{
    [MessagePackObject]
    [Union(0, typeof(DailyEventCorporation))]
    [Union(1, typeof(DailyEventUser))]
    [Union(2, typeof(LeagueCorporation))]
    [Union(3, typeof(LeagueUser))]
    public abstract class RankingEntity
    {

        [IgnoreMember]
        public abstract int Id { get; set; }

        [IgnoreMember]
        public abstract long Points { get; set; }

        [IgnoreMember]
        public abstract int RankPosition { get; set; }

        [IgnoreMember]
        public abstract int Offset { get; set; }
    }
}
