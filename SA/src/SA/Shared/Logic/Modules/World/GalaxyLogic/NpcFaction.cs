/*
 * Serializable NPC factions, numbered implicitly 1 to 4. The first three carry ComponentModel
 * Description strings, and Outcasts has none.
 */
using System;
using System.ComponentModel;

namespace SA.Shared.Logic.Modules.World.GalaxyLogic
{
    [Serializable]
    public enum NpcFaction
    {
        None = 0,
        [Description("NPC_Metal")] Metal,
        [Description("NPC_Polymer")] Polymer,
        [Description("NPC_Antimatter")] Antimatter,
        Outcasts,
    }
}
