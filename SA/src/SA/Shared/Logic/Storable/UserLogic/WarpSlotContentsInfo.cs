/*
 * Contents of a warp slot: units, moved units and a flight Id. Both slots and their history events
 * use this type.
 */
#region

using System.Collections.Generic;
using MessagePack;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class WarpSlotContentsInfo
    {
        #region Переменные и свойства

        [Key(0)]
        public List<UnitInfo> Units { get; set; }

        [Key(1)]
        public List<UnitInfo> UnitsMoved { get; set; }

        [Key(2)]
        public int FlightId { get; set; }

        #endregion
    }
}
