/*
 * Debug command that gives the user Count teleport items, identified by
 * ItemParams.UniqueItem.Teleport, after the base cheat execution succeeds.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.SharedLogic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddTeleportItem : Cheat_EntityBaseCmd
    {
        public Cheat_AddTeleportItem()
        {
        }

        [Key(0)]
        public int Count { get; set; }

        public override VoidResult Execute(User user)
        {
            var result = base.Execute(user);
            // Any failure from the cheat base stops the command before the inventory is touched.
            if(result.Failure)
                return result;

            user.Inventory.AddItem(ItemParams.UniqueItem.Teleport, Count);
            return ErrorCode.None;
        }
    }
}
