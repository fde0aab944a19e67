/*
 * Abstract base for visual events, carrying only an Id at key 0. Union tags 0–2 let MessagePack
 * restore the building-upgraded, item-acquired or nickname-change subclass from stored data.
 */
using MessagePack;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic.VisualEventInfoDerived;

namespace SA.Shared.Logic.Storable.UserLogic {
    [MessagePackObject]
    [Union(0, typeof(BuildingUpgradedVisualEventInfo))]
    [Union(1, typeof(ItemAcquiredVisualEventInfo))]
    [Union(2, typeof(NicknameChangeVisualEventInfo))]
    public abstract class BaseVisualEventInfo {
        protected BaseVisualEventInfo() {
        }
        [Key(0)]
        public int Id {
            get;
            set;
        }
    }
}
