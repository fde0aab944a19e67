/*
 * League entry for a corporation. Its own Info and UserCount sit at keys 0–1, and it overrides the
 * LeagueEntity members Power, LeagueId, LeaguePosition, Id and Offset and tags them with keys 2–6.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable.Corporations
{
    [MessagePackObject]
    public sealed class LeagueCorporation : LeagueEntity
    {
        public LeagueCorporation()
        {
        }

        [Key(0)]
        public PublicCorporationInfo Info { get; set; }

        [Key(1)]
        public int UserCount { get; set; }

        [Key(2)]
        public override long Power { get; set; }

        [Key(3)]
        public override int LeagueId { get; set; }

        [Key(4)]
        public override int LeaguePosition { get; set; }

        [Key(5)]
        public override int Id { get; set; }

        [Key(6)]
        public override int Offset { get; set; }
    }
}
