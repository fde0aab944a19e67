/*
 * Generic owner of a list of slots, stored at key 0. The constraints require its slot type to be a
 * slot of the same entity type T.
 */
using System.Collections.Generic;
using MessagePack;

namespace SA.Shared.Logic.Storable.UserLogic {
    public abstract class ActionEntitySlotProviderInfo<T, TActionEntitySlotInfo>
        where T : ActionEntityInfo
        where TActionEntitySlotInfo : ActionEntitySlotInfo<T> {
        protected ActionEntitySlotProviderInfo() { }

        [Key(0)]
        public IList<TActionEntitySlotInfo> SlotsInfo { get; set; }
    }
}
