/*
 * Overwrites the user's push notification settings with the sent push types and minimum enemy
 * power, then marks the user as changed.
 */
using MessagePack;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;

namespace SA.Shared.Logic.SharedLogic.Commands
{
    [MessagePackObject]
    public sealed class ChangePushSettings : CommandBase
    {
        public ChangePushSettings()
        {
        }

        [Key(0)]
        public PushTypes PushTypes { get; set; }

        [Key(1)]
        public long MinPower { get; set; }

        #region Overrides of CommandBase

        public override VoidResult Execute(User user)
        {
            user.PushSettings.AllowedPushes = PushTypes;
            user.PushSettings.MinEnemyPower = MinPower;
            // Flags the user as changed after both settings are written.
            user.MarkChanged();
            return ErrorCode.None;
        }

        #endregion
    }
}
