/*
 * Record of a warp slot event: its type, the conflicting flight Id, the slot contents and the time
 * it happened. Keys 0–3 fix the serialized order.
 */
#region

using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using System;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class WarpSlotHistoryEventInfo
    {
        #region Переменные и свойства

        [Key(0)]
        public WarpSlotHistoryEventType Type { get; set; }

        [Key(1)]
        public int ConflictingFlightId { get; set; }

        [Key(2)]
        public WarpSlotContentsInfo Contents { get; set; }

        [Key(3)]
        public DateTime Time { get; set; }
        #endregion
    }
}
