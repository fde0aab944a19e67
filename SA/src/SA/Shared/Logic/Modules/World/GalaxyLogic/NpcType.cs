/*
 * Serializable NPC kinds. AIPirate, LowlevelPersonalStorage and Outcasts follow implicitly as 3, 4
 * and 5.
 */
using System;
namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    [Serializable]
    public enum NpcType
    {
        None = 0,
        Global = 1,
        Personal = 2,
        AIPirate,
        LowlevelPersonalStorage,
        Outcasts,
    }
}
