/*
 * Shield variant of ApplyItemCmd that forbids aggressors from applying it and recalls the user's
 * PvP flights before the item is used.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.Commands
{
    [MessagePackObject]
    public sealed class ApplyShieldCmd : ApplyItemCmd
    {
        public ApplyShieldCmd() { }

        #region Overrides of CommandBase

        public override VoidResult Validate(User user)
        {
            var validation = base.Validate(user);
            if (validation.Failure)
                return validation;

            // Checked only after the base item checks pass, so an inventory error is reported
            // before Shield_Aggressor.
            if (user.IsAggressor)
                return ErrorCode.Shield_Aggressor;

            return ErrorCode.None;
        }

        public override VoidResult Execute(User user)
        {
            // Every PvP flight is sent back before the item is applied, whatever the apply result
            // turns out to be.
            foreach (var pvpFlight in user.Flights.PvpFlights)
            {
                pvpFlight.Return();
            }

            return base.Execute(user);
        }

        #endregion
    }
}
