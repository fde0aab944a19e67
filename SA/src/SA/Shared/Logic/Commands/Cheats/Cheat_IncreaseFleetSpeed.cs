using MessagePack;
using SA.Shared.Logic.Commands.Cheats.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Parameters.GameParameters;
using System.Collections.Generic;

namespace SA.Shared.Logic.Commands.Cheats
{
	[MessagePackObject]
    // This is a cheat that will increase or decrease the fleet speed activating a temporary buff or resetting it
    public sealed class Cheat_IncreaseFleetSpeed : Cheat_EntityBaseCmd
    {
        public Cheat_IncreaseFleetSpeed()
        {
        }

        /// <summary>
        /// A speed multiplier: values above 1 activate a one-day speed buff,
        /// while 1 or less will reset the speed to the original one
        /// </summary>
        [MessagePack.Key(0)]
        public int IncreaseBy { get; set; }

        public override VoidResult Execute(User user)
        {
            var baseResult = base.Execute(user);
            if (baseResult.ErrorCode != Results.ErrorCode.None)
                return baseResult;

            // IncreaseBy 3 gives a buff coefficient of 2; an IncreaseBy of 1 or less resets the
            // speed instead.
            int coefficient = IncreaseBy - 1;

            if (coefficient <= 0)
            {
                // Remove any current buff
                List<Buff> buffsOfType = user.Buffs.GetBuffsOfType(BoostTypes.SpeedUpUnits);
                // Completing the buffs at once ends their effect without waiting for them to run
                // out.
                foreach (Buff buff in buffsOfType)
                {
                    buff.InstantComplete();
                }
            }
            else
            {
                // Create a buff and start it
                CustomBuff boostByTime = new CustomBuff(user, BoostTypes.SpeedUpUnits, 86400, coefficient);
                // The buff is started before it is added to the user's buffs.
                boostByTime.Start();
                user.Buffs.NAddBuff(boostByTime);
            }

            return VoidResult.CreateSuccess();
        }
    }
}
