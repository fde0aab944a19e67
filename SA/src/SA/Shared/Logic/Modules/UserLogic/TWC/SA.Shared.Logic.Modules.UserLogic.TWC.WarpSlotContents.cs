/*
 * Holds the units placed in a warp slot, the units already moved, and the related flight id. It
 * converts to and from WarpSlotContentsInfo through CreateListFrom in both directions.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Common;

namespace SA.Shared.Logic.Modules.UserLogic.TWC
{
    public class WarpSlotContents
    {
        /// <summary>
        /// Leaves both lists null, so IsFilled and IsUsed then depend on how IsNullOrEmpty treats
        /// null.
        /// </summary>
        public WarpSlotContents()
        {}

        public WarpSlotContents(WarpSlotContentsInfo info)
        {
            FlightId = info.FlightId;
            Units = info.Units.CreateListFrom();
            UnitsMoved = info.UnitsMoved.CreateListFrom();
        }

        public List<UnitInfo> Units { get; set; }
        public List<UnitInfo> UnitsMoved { get; set; }

        /// <summary>
        /// Stays 0 unless set or loaded from info.
        /// </summary>
        public int FlightId { get; set; }

        /// <summary>
        /// Filled and Used are checked separately. WarpSlot.CanWarp needs Filled true and Used
        /// false.
        /// </summary>
        public bool IsFilled                        => !Units.IsNullOrEmpty();

        public bool IsUsed                        => !UnitsMoved.IsNullOrEmpty();

        public WarpSlotContentsInfo ToInfo()
        {
            return new WarpSlotContentsInfo
                   {
                       FlightId   = FlightId,
                       Units      = Units.CreateListFrom(),
                       UnitsMoved = UnitsMoved.CreateListFrom()
                   };
        }
    }
}
