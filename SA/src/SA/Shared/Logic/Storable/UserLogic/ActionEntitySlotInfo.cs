/*
 * Generic slot holding one action entity of type T plus an IsBonus flag, stored at keys 0 and 1.
 */
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    public abstract class ActionEntitySlotInfo<T> where T : ActionEntityInfo {
        protected ActionEntitySlotInfo() { }

        [Key(0)]
        public bool IsBonus { get; set; }

        [Key(1)]
        public T ActionEntity { get; set; }
    }
}
