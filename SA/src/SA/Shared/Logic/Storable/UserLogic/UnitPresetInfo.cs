#region

using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    /// <summary>
    /// Unsigned count, so a negative unit number cannot be stored; key order 0 then 1 is part of
    /// the wire format.
    /// </summary>
    [MessagePackObject]
    public sealed class UnitPresetInfo
    {
        public UnitPresetInfo()
        {
        }

        #region Ïåðåìåííûå è ñâîéñòâà

        /// <summary>
        /// ID ïðåñåòà
        /// </summary>
        [Key(0)]
        public string Id { get; set; }

        /// <summary>
        /// Êîëè÷åñòâî ÒÅÕ ÈÄÅÍÒÈ×ÅÑÊÈÕ åäèíèö â ïðåñåòå
        /// </summary>
        [Key(1)]
        public uint Count { get; set; }

        #endregion
    }
}
