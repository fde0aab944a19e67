/*
 * Visual event that describes an acquired item by Id, count and item type. Its own keys start at 1
 * and must stay stable for stored events.
 */
using MessagePack;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived
{
    [MessagePackObject]
    public sealed class ItemAcquiredVisualEventInfo : BaseVisualEventInfo
    {
        public ItemAcquiredVisualEventInfo() { }

        [Key(1)]
        public string ItemId { get; set; }

        [Key(2)]
        public int Count { get; set; }

        [Key(3)]
        public GameParameters.ItemParams.ItemType ItemType { get; set; }
    }
}
