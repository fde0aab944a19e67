/*
 * Stores a set of unit presets in the fleet preset slot SlotId. Validate only confirms that the
 * slot exists and rewraps a failure as a validation failure. Execute hands SlotId and Units to
 * FleetPresets.AddUnits and returns its result unchanged.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    [MessagePackObject]
    public sealed class ChangeFleetPresetSlotCmd : CommandBase
    {
        public ChangeFleetPresetSlotCmd() { }

        [Key(0)]
        public int SlotId { get; set; }

        /// <summary>
        /// Serialised under key 1; passed to AddUnits as the whole array.
        /// </summary>
        [Key(1)]
        public UnitPresetInfo[] Units { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validation = base.Validate(user);
            if (validation.Failure)
                return validation;

            var slotResult = user.FleetPresets.SlotExists(SlotId);
            if (slotResult.Failure)
                return VoidResult.CreateFailedValidation(slotResult);

            return ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            return user.FleetPresets.AddUnits(SlotId, Units);
        }

        #endregion
    }
}
