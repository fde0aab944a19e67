/*
 * A warp queue slot with its type, state and contents. WarpSlotContentsInfo is the same type that
 * history events store.
 */
#region

using MessagePack;
using SA.Shared.Logic.Modules.UserLogic.TWC;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class WarpSlotInfo
    {
        #region Переменные и свойства

        [Key(0)]
        public WarpSlotType Type { get; set; }

        [Key(1)]
        public WarpSlotState State { get; set; }

        [Key(2)]
        public WarpSlotContentsInfo Contents { get; set; }
        #endregion
    }
}
