/*
 * Debug command that adds units of type Id to the fleet of the user's planet, or removes them when
 * Count is negative.
 */
using MessagePack;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddUnitCmd : Cheat_EntityBaseCmd
    {
        public Cheat_AddUnitCmd()
        {
        }

        public Cheat_AddUnitCmd(string id, int count)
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
            UserPlanet userPlanetLogic = user.Planets.Planet;
            var oldCount = userPlanetLogic.Fleet.GetUnitCount(Id);
            // A removal larger than the stock is clamped: with 5 units and Count -8, the error is
            // logged and Count becomes -5, so the fleet ends at zero. Count itself is overwritten,
            // so the command instance keeps the clamped value.
            if (oldCount + Count < 0)
            {
                SharedLogs.Instance.LogError("Tried to remove more units then we have: " + Id + " tried " + -1 * Count + " have only " + oldCount);
                Count = -oldCount;
            }

            // AddUnit comes from the base cheat class and receives the possibly clamped Count.
            AddUnit(userPlanetLogic, Id, Count);
            return VoidResult.CreateSuccess(null);
        }

        #endregion
    }
}
