/*
 * Keeps a user's fleet preset slots, each mapping unit ids to counts; they are built from stored
 * slot infos and written back by ToInfo. The constructor guarantees at least one slot, new slots
 * take the id after the highest, and AddUnits replaces a slot's whole contents. Callers read slots
 * through a read-only view that also shows later additions.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic
{
    public sealed class FleetPresetsModule
    {
        private readonly List<UnitPresetSlot> _slots;
        private readonly ReadOnlyCollection<UnitPresetSlot> _slotsReadOnly; 

        public FleetPresetsModule(IEnumerable<UnitPresetSlotInfo> slots)
        {
            // A null slot list yields an empty list, and a slot with null Units gets an empty
            // dictionary. Duplicate unit ids within one slot make ToDictionary throw.
            _slots = slots == null
                ? new List<UnitPresetSlot>()
                : slots.Select(s => new UnitPresetSlot
                {
                    Id = s.Id,
                    UnitPresets = s.Units == null
                        ? new Dictionary<string, uint>()
                        : s.Units.ToDictionary(u => u.Id, u => u.Count)
                }).ToList();
            _slotsReadOnly = new ReadOnlyCollection<UnitPresetSlot>(_slots);

            // With no stored slots, one slot with id 1 is created, so the module is never empty.
            if (_slots.Count == 0)
            {
                AddSlot();
            }
        }

        public ReadOnlyCollection<UnitPresetSlot> Slots => _slotsReadOnly;

        public void AddSlot()
        {
            // Ids are the maximum plus one, not the count plus one: slots 1 and 3 give a new id of
            // 4, so gaps are not filled.
            int maxId = _slots.Count == 0 ? 0 : _slots.Max(s => s.Id);
            _slots.Add(new UnitPresetSlot
            {
                Id = maxId + 1,
                UnitPresets = new Dictionary<string, uint>()
            });
        }

        public VoidResult SlotExists(int slotId)
        {
            return _slots.Any(s => s.Id == slotId) ? ErrorCode.None : ErrorCode.NoPresetSlot;
        }

        public VoidResult AddUnits(int slotId, UnitPresetInfo[] units)
        {
            UnitPresetSlot slot = _slots.FirstOrDefault(s => s.Id == slotId);
            if (slot == null)
            {
                return ErrorCode.NoPresetSlot;
            }
            
            // Clearing happens only after the slot is found, so an unknown id leaves data
            // untouched. Null units leave the slot empty, and a repeated unit id keeps its last
            // count.
            slot.UnitPresets.Clear();

            if (units != null)
            {
                foreach (UnitPresetInfo unit in units)
                {
                    slot.AddUnit(unit.Id, unit.Count);
                }
            }

            return ErrorCode.None;
        }

        public uint NewSlotPrice()
        {
            // The price grows with the slots already owned: 3 slots at a cost of 100 give 300.
            return (uint)(_slots.Count * GameParams.Instance.FleetPresetSlotCost);
        }

        public UnitPresetSlotInfo[] ToInfo()
        {
            return _slots.Select(s => new UnitPresetSlotInfo
            {
                Id = s.Id,
                Units = s.UnitPresets.Count > 0 ? s.UnitPresets.Select(up => new UnitPresetInfo
                {
                    Id = up.Key,
                    Count = up.Value
                }).ToArray() : null
            }).ToArray();
        }
    }
}
