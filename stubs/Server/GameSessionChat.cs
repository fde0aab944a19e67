// Stand-in for the game's servers: chat moderation. The rights of named users come from
// stubs/Server/Data/Rights.json (user name -> UserRights names, e.g. "BanUsers, ModeratorOrAdministrator");
// a user of that name holds them from the next login on. A ban needs UserRights.BanUsers and goes
// to the messenger frontend, which keeps the banned contact from posting until it runs out.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using SA.Messenger.Models;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Protocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;

namespace StandInServer
{
    public sealed partial class Host
    {
        private Dictionary<string, UserRights> _rights;

        /// <summary>
        /// The rights that Rights.json grants to users by name.
        /// </summary>
        public Dictionary<string, UserRights> Rights
        {
            get
            {
                if (_rights == null)
                {
                    var file = Path.Combine(_root, "stubs", "Server", "Data", "Rights.json");
                    var named = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                    _rights = new Dictionary<string, UserRights>(StringComparer.OrdinalIgnoreCase);
                    foreach (var pair in named)
                        _rights[pair.Key] = (UserRights)Enum.Parse(typeof(UserRights), pair.Value);
                }
                return _rights;
            }
        }
    }

    public sealed partial class GameSession
    {
        /// <summary>
        /// The session's user takes the rights that the data grants to its name.
        /// </summary>
        private void GrantRights()
        {
            var user = _account?.GetUser(_world);
            if (user == null || !_host.Rights.TryGetValue(user.Name ?? string.Empty, out var rights) || user.Rights.HasFlag(rights))
                return;
            user.Rights |= rights;
            _account.Save();
            Log.Write("game", "user " + _account.Id + " '" + user.Name + "' holds rights " + user.Rights);
        }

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
