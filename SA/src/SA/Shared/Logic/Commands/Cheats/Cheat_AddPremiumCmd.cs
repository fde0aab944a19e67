/*
 * Debug command that adjusts the user's premium currency by a signed amount after the
 * Cheat_EntityBaseCmd execution succeeds.
 */
using System;
using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Commands.Cheats
{
    [MessagePackObject]
    public sealed class Cheat_AddPremiumCmd : Cheat_EntityBaseCmd
    {
        public Cheat_AddPremiumCmd()
        {
        }

        [Key(0)]
        public int Value { get; set; }



        #region Overrides of Cheat_EntityBaseCmd

        public override VoidResult Execute(User user)
        {
            var result = base.Execute(user);
            if (result.ErrorCode != ErrorCode.None)
                return result;
            // The sign selects the operation: Value -50 removes 50 through Remove and Value 30
            // adds 30 through AddForFree. Both take unsigned amounts, hence the negation, and
            // Value 0 goes to AddForFree.
            if (Value < 0)
                user.PremiumModule.Remove(Convert.ToUInt32(-Value));
            else
                user.PremiumModule.AddForFree(Convert.ToUInt32(Value));
            return VoidResult.CreateSuccess(null);
        }

        #endregion
    }
}
