/*
 * Per-user warp state: unit entries, warp queue slots and a history of slot events, held in lists
 * that stay null until assigned.
 */
#region

using System.Collections.Generic;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class UserTwcInfo
    {
        #region Переменные и свойства

        /// <summary>
        /// Each UnitInfo pairs a unit Id with a count.
        /// </summary>
        [Key(0)]
        public List<UnitInfo> UnitsInfo { get; set; }

        /// <summary>
        /// Слоты варп-очереди
        /// </summary>
        [Key(1)]
        public List<WarpSlotInfo> Slots { get; set; }

        ///<summary>
        /// Истоия варп-сета
        ///</summary>
        [Key(2)]
        public List<WarpSlotHistoryEventInfo> HistoryEvents { get; set; }

        #endregion
    }
}
