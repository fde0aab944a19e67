/*
 * One warp slot: it rebuilds its contents from stored WarpSlotInfo, saves them back with ToInfo,
 * and reports whether a warp can start.
 */
using JetBrains.Annotations;
using System;
using SA.Common;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public class WarpSlot
    {
        /// <summary>
        /// Leaves Contents null, so ToInfo and CanWarp throw until Contents is assigned.
        /// </summary>
        public WarpSlot()
        {}

        public WarpSlot([NotNull] WarpSlotInfo info)
        {
            Contents = new WarpSlotContents(info.Contents);
        }

        /// <summary>
        /// Both properties are virtual, and ToInfo saves whatever an override returns. The base
        /// slot always reports Common and Unlocked.
        /// </summary>
        public virtual WarpSlotType Type => WarpSlotType.Common;

        public virtual WarpSlotState State => WarpSlotState.Unlocked;

        public WarpSlotContents Contents { get; set; }

        public WarpSlotInfo ToInfo()
        {
            return new WarpSlotInfo {Contents = Contents.ToInfo(), Type = Type, State = State};
        }

        public bool CanWarp()
        {
            // A warp needs units loaded, no units already moved, and an unlocked slot.
            return !Contents.IsUsed && Contents.IsFilled && State == WarpSlotState.Unlocked;
        }
    }
}
