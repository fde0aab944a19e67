/*
 * Holds one preset slot's unit counts by unit id; AddUnit overwrites an existing count and needs
 * UnitPresets to be set.
 */
using System.Collections.Generic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public class UnitPresetSlot
    {
        public int Id { get; set; }
        public Dictionary<string, uint> UnitPresets { get; set; }

        public void AddUnit(string id, uint count)
        {
            UnitPresets[id] = count;
        }
    }
}
