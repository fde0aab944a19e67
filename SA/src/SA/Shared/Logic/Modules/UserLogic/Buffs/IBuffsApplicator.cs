/*
 * Reads a buff value by boost type and affected id, given a default value. It also lists the buffs
 * of one type and announces added or removed buffs.
 */
using System;
using System.Collections.Generic;

using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

namespace SA.Shared.Logic.Modules.UserLogic.Buffs {
    public interface IBuffsApplicator {
        decimal NGetBuff(GameParameters.BoostTypes type, string affected, decimal defaultValue);
        event Action<Buff> OnBuffAdded;
        event Action<Buff> OnBuffRemoved;
        List<Buff> GetBuffsOfType(GameParameters.BoostTypes type);
    }
}
