/*
 * Wraps a stored unit preset slot for the UI. It lists the slot's contents and sends save and
 * clear commands through the client commander. When a command completes it raises UnitsChanged,
 * and after a save it also raises SlotSaved. The completion handlers do not check result.Success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.SharedLogic.Commands;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens
{
    public class PresetSlot
    {
        private readonly SA.Shared.Logic.Modules.UserLogic.UnitPresetSlot _slot;

        public PresetSlot(SA.Shared.Logic.Modules.UserLogic.UnitPresetSlot slot)
        {
            _slot = slot;
        }

        public int Id
        {
            get { return _slot.Id; }
        }

        public bool Saved
        {
            // Saved and Empty test different things. A slot holding one entry with count 0 is both
            // Saved and Empty, and a slot with no entries is Empty but not Saved.
            get { return Units != null && Units.Count > 0; }
        }

        public bool Empty
        {
            get { return !Units.Any(u => u.Count != 0); }
        }

        public List<UnitPresetInfo> Units
        {
            get
            {
                // Rebuilt from the slot's dictionary on every access, so each read reflects the
                // slot's current data.
                return _slot.UnitPresets.Select(kvp => new UnitPresetInfo
                {
                    Id = kvp.Key,
                    Count = kvp.Value
                }).ToList();
            }
        }

        public void Save(List<UnitInfo> newUnits)
        {
            // The projection is lazy; SetUnits enumerates it into an array when building the
            // command.
            var units = newUnits.Select(u => new UnitPresetInfo {Id = u.Id, Count=(uint)u.Count});
            SetUnits(units, OnSaveSlotCompleted);
        }

        public void Clear()
        {
            SetUnits(new List<UnitPresetInfo>(), OnClearSlotCompleted);
        }

        private void SetUnits(IEnumerable<UnitPresetInfo> units, Action<VoidResult> callback)
        {
            var cmd = new ChangeFleetPresetSlotCmd
            {
                SlotId = Id,
                Units = units.ToArray()
            };

            GameClient.Instance.Commander.EnqueueCommand(
                cmd,
                SA.Shared.Client.Commands.CommandFailBehaviour.FailDependent,
                callback);
        }

        private void OnSaveSlotCompleted(VoidResult result)
        {
            UnitsChanged(this);
            SlotSaved(this);
        }

        private void OnClearSlotCompleted(VoidResult result)
        {
            UnitsChanged(this);
        }

        /// <summary>
        /// Preset entries with count 0 are skipped. Every other entry needs a matching available
        /// unit with at least that count, so a preset of 5 against 3 available returns false.
        /// </summary>
        public bool CanApply(List<UnitInfo> existingUnits)
        {
            foreach (var presetUnit in Units)
            {
                if (presetUnit.Count == 0)
                    continue;

                var existingUnit = existingUnits.FirstOrDefault(u => u.Id == presetUnit.Id);
                if (existingUnit == null || existingUnit.Count < presetUnit.Count)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The no-op default handlers let the completion callbacks raise these events without a
        /// null check.
        /// </summary>
        public event Action<PresetSlot> UnitsChanged = (PresetSlot s) => { };
        public event Action<PresetSlot> SlotSaved = (PresetSlot s) => { };
    }
}
