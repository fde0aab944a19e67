/*
 * Debug command that puts Count units of type Id into maintenance in the user's warp, wrapping
 * them in a one-element UnitInfo list.
 */
using System.Collections.Generic;
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddUnitsToMaintenanceCmd : Cheat_EntityBaseCmd
    {
        public Cheat_AddUnitsToMaintenanceCmd()
        {
        }

        /// <summary>
        /// Fills Id and Count; the parameterless constructor leaves both at their defaults.
        /// </summary>
        public Cheat_AddUnitsToMaintenanceCmd(string id, int count)
        {
            Id = id;
            Count = count;
        }

        [Key(0)]
        public string Id { get; set; }

        [Key(1)]
        public int Count { get; set; }

        #region Overrides of Cheat_EntityBaseCmd

        public override VoidResult Execute(User user)
        {
            var result = base.Execute(user);
            if (result.ErrorCode != ErrorCode.None)
                return result;

            // A user without a warp gets a failed result and nothing is added.
            if (user.Warp == null)
                return VoidResult.CreateFailed(ErrorCode.None);
            // The list holds a single UnitInfo, and Count is passed through without any range
            // check.
            user.Warp.AddUnitsToMaintenance(new List<UnitInfo>()
            {
                new UnitInfo()
                {
                    Id = Id,
                    Count = Count,
                }
            });

            return VoidResult.CreateSuccess(null);
        }

        #endregion
    }
}
