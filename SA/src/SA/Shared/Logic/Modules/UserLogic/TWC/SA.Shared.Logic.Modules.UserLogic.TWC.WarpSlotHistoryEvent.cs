/*
 * One entry in a warp slot's history: the event type, the conflicting flight id, a snapshot of the
 * slot contents and a time. It is rebuilt from WarpSlotHistoryEventInfo and saved back to it.
 */
using JetBrains.Annotations;
using System;
using SA.Common;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public class WarpSlotHistoryEvent
    {
        public WarpSlotHistoryEvent()
        {}

        public WarpSlotHistoryEvent([NotNull] WarpSlotHistoryEventInfo info)
        {
            Type               = info.Type;
            ConflictingFlightId= info.ConflictingFlightId;
            // The contents are rebuilt as a new WarpSlotContents. With the parameterless
            // constructor Contents stays null, and ToInfo throws until it is set.
            Contents           = new WarpSlotContents(info.Contents);
            Time               = info.Time;
        }

        public WarpSlotHistoryEventType Type {get; set;}

        public int ConflictingFlightId {get; set;}

        public WarpSlotContents Contents {get; set;}

        public DateTime Time {get; set;}

        public WarpSlotHistoryEventInfo ToInfo()
        {
            return new WarpSlotHistoryEventInfo {ConflictingFlightId = ConflictingFlightId, Type = Type, Contents = Contents.ToInfo(), Time = Time};
        }
    }
}
