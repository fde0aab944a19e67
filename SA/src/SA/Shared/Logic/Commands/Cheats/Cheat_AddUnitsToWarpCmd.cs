/*
 * Debug command that places a list of units into the warp slot identified by FlightId. It derives
 * directly from CommandBase rather than from the cheat base class.
 */
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddUnitsToWarpCmd : CommandBase
    {
        public Cheat_AddUnitsToWarpCmd()
        {
        }

        public Cheat_AddUnitsToWarpCmd(List<UnitInfo> units)
        {
            Units = units;
        }

        /// <summary>
        /// Serialised under key 0; copied into a new List before being handed to the warp.
        /// </summary>
        [Key(0)]
        public IList<UnitInfo> Units { get; set; }

        [Key(1)]
        public int FlightId { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Execute(User user)
        {
            var result = base.Execute(user);
            if (result.ErrorCode != ErrorCode.None)
                return result;

            // Without a warp the command fails and no slot is touched.
            if (user.Warp == null)
                return VoidResult.CreateFailed(ErrorCode.None);
            user.Warp.AddUnitsToSlot(Units.ToList(), FlightId);

            return VoidResult.CreateSuccess(null);
        }

        #endregion
    }
}
