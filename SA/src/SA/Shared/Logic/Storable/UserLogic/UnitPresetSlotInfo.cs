#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// One numbered slot holding an array of unit presets; Units may be null after deserialization.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitPresetSlotInfo
    {
        public UnitPresetSlotInfo()
        {
        }

        /// <summary>
        /// Èäåíòèôèêàöèîííûé íîìåð
        /// </summary>
        [Key(0)]
        public int Id { get; set; }

        /// <summary>
        /// Ñîñòàâ ïðåñåòà - ìàññèâ ïàð "òèï åäèíèöû - êîëè÷åñòâî"
        /// </summary>
        [Key(1)]
        public UnitPresetInfo[] Units { get; set; }
    }
}
