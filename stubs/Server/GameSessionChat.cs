// Stand-in for the game's servers: chat moderation. The rights of named users come from World.json
// "Rights" (Account.ApplyRights, e.g. "Moderator": "BanUsers, ModeratorOrAdministrator"). A ban needs UserRights.BanUsers and goes
// to the messenger frontend, which keeps the banned contact from posting until it runs out.
using System;
using SA.Messenger.Models;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Protocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;

namespace StandInServer
{
    public sealed partial class GameSession
    {
        /// <summary>
        /// A moderator bans a messenger contact for some minutes (0 lifts the ban); the answer is the
        /// contact with the time the ban runs out.
        /// </summary>
        private DataResult<ContactDetails> Ban(ClientToGameProtocol.BanUser request)
        {
            var user = CurrentUser();
            if (user == null)
                return DataResult<ContactDetails>.CreateFailedData(ResultErrorCode.System_UserNotFound);
            if (!user.Rights.HasFlag(UserRights.BanUsers))
                return DataResult<ContactDetails>.CreateFailedData(ResultErrorCode.CannotBanUsers);
            if (_host.Messenger == null)
                return DataResult<ContactDetails>.CreateFailedData(ResultErrorCode.MessengerNotConnected);
            var contact = _host.Messenger.Ban(request.ContactId, DateTime.UtcNow.AddMinutes(Math.Max(0, request.Minutes)));
            return contact == null
                ? DataResult<ContactDetails>.CreateFailedData(ResultErrorCode.System_UserNotFound)
                : DataResult<ContactDetails>.CreateSuccessData(contact);
        }
    }
}
