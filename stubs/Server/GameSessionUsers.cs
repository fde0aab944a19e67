// Stand-in for the game's servers: the game session's handlers about users (names, avatar,
// teleport, quests, other users, leagues and event tops). They answer from the stand-in's
// accounts and the messenger's contacts, and change a user through the shared logic (the same
// notice handlers that the client runs on the notices it is sent).
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Messenger.Models;
using SA.Shared.Client;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.DailyEvents;
using SA.Shared.Logic.Modules.NoticeSystem.Handlers;
using SA.Common.Versioning;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Leagues;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.Notices;
using SA.Shared.Logic.Transferable.Notices.Abstract;
using SA.Shared.Protocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        /// <summary>
        /// The messenger's contacts; null when no messenger frontend runs.
        /// </summary>
        public MessengerState Messenger => _messenger?.State;
    }

    public sealed partial class GameSession
    {
        partial void AddUserHandlers()
        {
            _communicator.Add(new Protocol.ClientResync(ClientResync));
            _communicator.Add(new Protocol.ValidateName(ValidateName));
            _communicator.Add(new Protocol.RequestUserNameChange(RequestUserNameChange));
            _communicator.Add(new Protocol.ApplyNicknameToken(ApplyNicknameToken));
            _communicator.Add(new Protocol.SetAvatarUrl(SetAvatarUrl));
            _communicator.Add(new Protocol.TeleportBase(TeleportBase));
            _communicator.Add(new Protocol.RequestSystemAction(RequestSystemAction));
            _communicator.Add(new Protocol.BanUser(BanUser));
            _communicator.Add(new Protocol.ConfirmQuestCompleted(ConfirmQuestCompleted));
            _communicator.Add(new Protocol.CheckNpcFree(CheckNpcFree));
            _communicator.Add(new Protocol.GetUsers(GetUsers));
            _communicator.Add(new Protocol.AddMessengerFriend(AddMessengerFriend));
            _communicator.Add(new Protocol.GetPlanetIdByContactId(GetPlanetIdByContactId));
            _communicator.Add(new Protocol.GetLeagueUsers(GetLeagueUsers));
            _communicator.Add(new Protocol.GetLeagueUser(GetLeagueUser));
            _communicator.Add(new Protocol.GetLeagueCorporations(GetLeagueCorporations));
            _communicator.Add(new Protocol.GetLeagueCorporation(GetLeagueCorporation));
            _communicator.Add(new Protocol.GetPersonalEventTop(GetPersonalEventTop));
            _communicator.Add(new Protocol.GetCorporationPersonalEventTop(GetCorporationPersonalEventTop));
            _communicator.Add(new Protocol.GetCorporateEventTop(GetCorporateEventTop));
        }

        /// <summary>
        /// The session's user brought up to now; null before the client is verified.
        /// </summary>
        private User CurrentUser()
        {
            var user = _account?.GetUser(_world);
            if (user != null)
                _account.Advance?.Invoke();
            return user;
        }

        /// <summary>
        /// The notice goes to the client, which applies it to its own copy of the user.
        /// </summary>
        private void PushNotice(Notice notice)
        {
            _communicator.Get<Protocol.SentNotice>()?.Invoke(new GameToClientProtocol.SendNotice { Notice = notice }.MessagePackSerialize());
        }

        /// <summary>
        /// A fresh snapshot of the session's user (the client compares it with its own copy); the
        /// answer is the start data itself, null before the client is verified.
        /// </summary>
        private void ClientResync(Action<byte[]> callback)
        {
            var user = CurrentUser();
            if (user != null)
                _account.Save();
            callback((user != null ? StartData() : null).MessagePackSerialize());
            Log.Write("game", "ClientResync answered: " + (user != null ? "user " + _account.Id : "not verified"));
        }

        #region Names

        /// <summary>
        /// The checks of the change-name screen, with GameParams' nickname sizes, and a name that
        /// no other user of the world bears.
        /// </summary>
        private NicknameChangeResult CheckName(User user, string name)
        {
            name = name ?? string.Empty;
            if (!UserValidator.ValidName(name))
                return NicknameChangeResult.NoSpecialSymbols;
            if (name.Length > GameParams.Instance.MaxNicknameSize)
                return NicknameChangeResult.Max_Symbol_Count;
            if (name.Length < Math.Max(1, GameParams.Instance.MinNicknameSize))
                return NicknameChangeResult.Min_Symbol_Count;
            if (name == user.Name)
                return NicknameChangeResult.SameName;
            if (_world.Accounts.Values.Any(account => account != _account && string.Equals(account.Name, name, StringComparison.OrdinalIgnoreCase)))
                return NicknameChangeResult.IsNotUnique;
            return NicknameChangeResult.Success;
        }

        /// <summary>
        /// The user takes its own name; the client hears of it by the nickname notice.
        /// </summary>
        private void Rename(User user, string name)
        {
            user.SetName(name, true);
            _account.Save();
            PushNotice(new ChangeNicknameNotice { NewName = name });
        }

        private void ValidateName(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.ValidateName>();
            var user = CurrentUser();
            var result = user == null ? NicknameChangeResult.None : CheckName(user, request.NewName);
            callback(new ClientToGameProtocol.ValidateNameResponse { Result = result }.MessagePackSerialize());
            Log.Write("game", "ValidateName '" + request.NewName + "': " + result);
        }

        /// <summary>
        /// The free change is the user's first own name; later ones take a nickname token
        /// (ApplyNicknameToken).
        /// </summary>
        private void RequestUserNameChange(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.RequestUserNameChange>();
            var user = CurrentUser();
            var result = user == null ? NicknameChangeResult.None
                : user.CustomNameEntered ? NicknameChangeResult.NoToken
                : CheckName(user, request.NewName);
            if (result == NicknameChangeResult.Success)
                Rename(user, request.NewName);
            callback(new ClientToGameProtocol.RequestUserNameChangeResponse { Result = result }.MessagePackSerialize());
            Log.Write("game", "RequestUserNameChange '" + request.NewName + "': " + result);
        }

        /// <summary>
        /// A change paid with a nickname token from the user's inventory, spent through the shared
        /// nickname notice handler on both sides.
        /// </summary>
        private void ApplyNicknameToken(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.ApplyNicknameToken>();
            var user = CurrentUser();
            var result = user == null ? NicknameChangeResult.None
                : user.Inventory.GetItemCount(ItemParams.UniqueItem.NicknameToken) <= 0 ? NicknameChangeResult.NoToken
                : CheckName(user, request.NewName);
            if (result == NicknameChangeResult.Success)
            {
                var notice = new ApplyNicknameTokenNotice();
                new UsernameNoticeHandler(user).Apply(notice);
                PushNotice(notice);
                Rename(user, request.NewName);
            }
            callback(new ClientToGameProtocol.ApplyNicknameTokenResponse { Result = result }.MessagePackSerialize());
            Log.Write("game", "ApplyNicknameToken '" + request.NewName + "': " + result);
        }

        /// <summary>
        /// The answer is the avatar the user has now (null before the client is verified).
        /// </summary>
        private void SetAvatarUrl(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.SetAvatarUrl>();
            var user = CurrentUser();
            if (user != null)
            {
                user.AvatarUrl = request.Url;
                _account.Save();
            }
            callback((user?.AvatarUrl).MessagePackSerialize());
            Log.Write("game", "SetAvatarUrl '" + request.Url + "'" + (user == null ? ": not verified" : ""));
        }

        #endregion

        #region Actions

        /// <summary>
        /// The base moves to a free planet of the map for a teleport item, as the shared galaxy
        /// notice handler does it; the client gets the same notice.
        /// </summary>
        private void TeleportBase(byte[] data, Action<byte[]> callback)
        {
            var target = data.MessagePackDeserialize<ClientToGameProtocol.TeleportBase>().Target;
            VoidResult result;
            var user = CurrentUser();
            if (user == null)
                result = VoidResult.CreateFailed(ResultErrorCode.System_UserNotFound);
            else if (user.Planets.Planet == null)
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_HomePlanetNull);
            else if (target.Equals(user.HomePlanetId))
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_SourceAndTargetAreTheSame);
            else if (!_world.Map.PlanetIds.Contains(target))
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_TargetInvalid);
            else if (_world.Planets.ContainsKey(target))
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_TargetNotEmpty);
            else if (user.Flights.FlightsCount > 0)
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_HasFlights);
            else if (user.IsAggressor)
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_Aggressor);
            else if (user.Inventory.GetItemCount(ItemParams.UniqueItem.Teleport) <= 0)
                result = VoidResult.CreateFailed(ResultErrorCode.Galaxy_Teleport_NoTeleportItem);
            else
            {
                var source = user.HomePlanetId;
                var notice = new BaseTeleportedNotice { NewLocation = target };
                new GalaxyNoticeHandler(user).Apply(notice);
                _account.MoveTo(_world, target);
                (user.Galaxy as UserGalaxy)?.TeleportBase(source, _account.Planet.ToPlanetDynamicInfo());
                _account.Save();
                PushNotice(notice);
                result = VoidResult.CreateSuccess();
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "TeleportBase to " + target.X + ";" + target.Y + ": " + result);
        }

        /// <summary>
        /// System actions are cheats of the debug screen: they run for a user with the right to
        /// use cheats, as the cheat commands check it (Cheat_EntityBaseCmd), else the call is
        /// refused with the same error. The call has no answer.
        /// </summary>
        private void RequestSystemAction(byte[] data)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.RequestSystemAction>();
            var user = CurrentUser();
            if (user == null || (!user.Rights.HasFlag(UserRights.UseCheats) && GameParams.Instance.Environment == EnvironmentType.Prod))
            {
                Log.Write("game", "RequestSystemAction " + request.Type + " refused: " + ResultErrorCode.UnableToUseCheats);
                return;
            }
            var account = _account;
            switch (request.Type)
            {
                case SystemActionType.Shield_Deactivate_One:
                case SystemActionType.DeactivateMyShield:
                    DeactivateShield(account);
                    break;
                case SystemActionType.Shield_Deactivate_All:
                case SystemActionType.DeactivateAllShields:
                    foreach (var other in _world.Accounts.Values.ToList())
                        DeactivateShield(other);
                    break;
                case SystemActionType.PlanetClear:
                case SystemActionType.StateReset:
                    account.ResetPlanet(_world);
                    break;
                case SystemActionType.PlanetRemove:
                case SystemActionType.StateRemoval:
                    SetAccount(null);
                    account.Remove(_world);
                    break;
                default:
                    Log.Write("game", "RequestSystemAction " + request.Type + ": no such action");
                    return;
            }
            Log.Write("game", "RequestSystemAction " + request.Type + " done for user " + account.Id);
        }

        /// <summary>
        /// The user's shield goes down through the shared planet logic, on the user's galaxy and
        /// on the world's map.
        /// </summary>
        private void DeactivateShield(Account account)
        {
            var user = account.GetUser(_world);
            if (user?.Galaxy.GetEntity(user.HomePlanetId) is GalaxyPlanet home && home.IsShieldEnabled())
                user.Planets.Planet.DeactivateShield(home);
            account.Planet.ShieldType = PlanetShieldType.None;
            account.Planet.ShieldDisableUTC = DateTime.UtcNow;
            account.Save();
        }

        /// <summary>
        /// Bans are for users with the BanUsers right (GameSessionChat.cs).
        /// </summary>
        private void BanUser(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.BanUser>();
            var result = Ban(request);
            callback(result.MessagePackSerialize());
            Log.Write("game", "BanUser " + request.ContactId + " for " + request.Minutes + " min: " + result.ErrorCode);
        }

        /// <summary>
        /// True when the user's quest module holds the quest as completed.
        /// </summary>
        private void ConfirmQuestCompleted(byte[] data, Action<byte[]> callback)
        {
            var questId = data.MessagePackDeserialize<ClientToGameProtocol.ConfirmQuestCompleted>().QuestId;
            var completed = CurrentUser()?.Quests.IsQuestCompleted(questId) ?? false;
            callback(completed.MessagePackSerialize());
            Log.Write("game", "ConfirmQuestCompleted " + questId + ": " + completed);
        }

        /// <summary>
        /// An NPC is free while no other user's fleet flies at it.
        /// </summary>
        private void CheckNpcFree(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<ClientToGameProtocol.CheckNpcFree>().PlanetId;
            var free = !_world.Accounts.Values
                .Where(account => account != _account)
                .Select(account => account.GetUser(_world))
                .Any(user => user != null && user.Flights.FleetFlights.Any(flight => flight.TargetPlanetId.Equals(id)));
            callback(free.MessagePackSerialize());
            Log.Write("game", "CheckNpcFree " + id.X + ";" + id.Y + ": " + free);
        }

        #endregion

        #region Other users

        private Account AccountById(int userId)
        {
            return _world.Accounts.Values.FirstOrDefault(account => account.Id == userId);
        }

        /// <summary>
        /// The messenger contact of a user while the messenger knows it: the messenger keeps contacts by
        /// the profile they attach with; 0 before the user's first attach.
        /// </summary>
        private long ContactOf(Account account)
        {
            var messenger = _host.Messenger;
            if (messenger == null || account == null)
                return 0;
            lock (messenger.Sync)
                return messenger.FindProfile(account.ProfileId)?.Contact.ContactId ?? 0;
        }

        private void GetUsers(byte[] data, Action<byte[]> callback)
        {
            var ids = data.MessagePackDeserialize<ClientToGameProtocol.GetUsers>().UserIds ?? new int[0];
            var users = ids.Select(AccountById).Where(account => account != null)
                .Select(account => new ShortUserInfo { Id = account.Id, Name = account.Name }).ToArray();
            callback(new ClientToGameProtocol.GetUsersResponse { Users = users }.MessagePackSerialize());
            Log.Write("game", "GetUsers(" + ids.Length + ") answered: " + users.Length);
        }

        /// <summary>
        /// The contact id to befriend for a user; 0 when the user has no messenger contact.
        /// </summary>
        private void AddMessengerFriend(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<ClientToGameProtocol.AddMessengerFriend>().UserId;
            var contactId = ContactOf(AccountById(userId));
            callback(contactId.MessagePackSerialize());
            Log.Write("game", "AddMessengerFriend " + userId + ": contact " + contactId);
        }

        /// <summary>
        /// The home planet of the user behind a messenger contact; the empty id when there is none.
        /// </summary>
        private void GetPlanetIdByContactId(byte[] data, Action<byte[]> callback)
        {
            var contactId = data.MessagePackDeserialize<ClientToGameProtocol.GetPlanetIdByContactId>().ContactId;
            var account = contactId == 0 ? null : _world.Accounts.Values.FirstOrDefault(a => ContactOf(a) == contactId);
            var planetId = account != null ? account.Planet.Id : new PlanetId();
            callback(planetId.MessagePackSerialize());
            Log.Write("game", "GetPlanetIdByContactId " + contactId + ": " + (account != null ? "user " + account.Id : "none"));
        }

        #endregion

        #region Leagues and event tops

        /// <summary>
        /// The corporation as its member knows it; null outside one.
        /// </summary>
        private static PublicCorporationInfo CorporationOf(User user)
        {
            var corporation = user.Corporations;
            if (corporation == null || !corporation.InCorporation)
                return null;
            return new PublicCorporationInfo
            {
                CorporationId = corporation.CorporationId,
                Name = corporation.Name,
                Tag = corporation.Tag,
                Flag = corporation.Flag,
            };
        }

        /// <summary>
        /// Every user of the world in its league (LeaguesParams by power), strongest first; the
        /// stand-in keeps no earlier standings, so no one has moved (Offset 0).
        /// </summary>
        private List<LeagueUser> LeagueUsers(int leagueId)
        {
            var users = _world.Accounts.Values
                .Select(account => account.GetUser(_world))
                .Where(user => user != null && LeaguesParams.Instance.GetUserLeague(user.Power) == leagueId)
                .OrderByDescending(user => user.Power)
                .ThenBy(user => user.Id)
                .ToList();
            return users.Select((user, index) => new LeagueUser
            {
                Id = user.Id,
                Name = user.Name,
                AvatarUrl = user.AvatarUrl,
                Corporation = CorporationOf(user),
                Power = user.Power,
                LeagueId = leagueId,
                LeaguePosition = index,
                Offset = 0,
            }).ToList();
        }

        /// <summary>
        /// When the user's power has moved it to another league, the user's copy and its client
        /// get the league change report (the shared handler pays each league climbed once).
        /// </summary>
        private void CheckLeagueChange()
        {
            var user = _account?.GetUser(_world);
            if (user == null)
                return;
            var league = LeaguesParams.Instance.GetUserLeague(user.Power);
            var previous = _account.LeagueId;
            _account.LeagueId = league;
            if (previous == null || previous == league)
                return;
            var report = new UserLeagueChangedReport
            {
                TimeCreatedUTC = DateTime.UtcNow,
                PreviousLeagueId = previous.Value,
                NewLeagueId = league,
                LeagueEntityId = user.Id,
                Id = ++_account.LastReportNumber,
                IsUnread = true,
            };
            new LeagueChangedReportHandler(user).Apply(report);
            _account.Save();
            PushNotice(report);
            Log.Write("game", "user " + user.Id + " league " + previous + " -> " + league);
        }

        private void GetLeagueUsers(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetLeagueUsers>();
            var page = LeagueUsers(request.LeagueId).Skip(Math.Max(0, request.Page.Skip)).Take(Math.Max(0, request.Page.Take)).ToList();
            callback(new ClientToGameProtocol.GetLeagueUsersResponse { LeagueUsers = page }.MessagePackSerialize());
            Log.Write("game", "GetLeagueUsers " + request.LeagueId + " answered: " + page.Count);
        }

        /// <summary>
        /// The user's row in its league; null for an unknown user.
        /// </summary>
        private void GetLeagueUser(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<ClientToGameProtocol.GetLeagueUser>().UserId;
            var user = AccountById(userId)?.GetUser(_world);
            var row = user == null ? null
                : LeagueUsers(LeaguesParams.Instance.GetUserLeague(user.Power)).FirstOrDefault(r => r.Id == userId);
            callback(row.MessagePackSerialize());
            Log.Write("game", "GetLeagueUser " + userId + ": " + (row != null ? "league " + row.LeagueId + " #" + row.LeaguePosition : "none"));
        }

        /// <summary>
        /// The corporations of the league (by their members' power, as the corporation's info
        /// names it), strongest first.
        /// </summary>
        private List<LeagueCorporation> LeagueCorporations(int leagueId)
        {
            var corporations = Top().Select(corporation => new { corporation, info = MemberInfo(corporation) })
                .Where(c => c.info.LeagueId == leagueId)
                .ToList();
            return corporations.Select((c, index) => new LeagueCorporation
            {
                Id = c.info.CorporationId,
                Info = Public(c.info),
                UserCount = c.corporation.Members.Count,
                Power = Power(c.corporation),
                LeagueId = leagueId,
                LeaguePosition = index,
                Offset = 0,
            }).ToList();
        }

        private static PublicCorporationInfo Public(MemberCorporationInfo info)
        {
            return new PublicCorporationInfo { CorporationId = info.CorporationId, Name = info.Name, Tag = info.Tag, Flag = info.Flag, LeagueId = info.LeagueId };
        }

        private void GetLeagueCorporations(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetLeagueCorporations>();
            var page = LeagueCorporations(request.LeagueId).Skip(Math.Max(0, request.Page.Skip)).Take(Math.Max(0, request.Page.Take)).ToList();
            callback(new ClientToGameProtocol.GetLeagueCorporationsResponse { LeagueCorporations = page }.MessagePackSerialize());
            Log.Write("game", "GetLeagueCorporations " + request.LeagueId + " answered: " + page.Count);
        }

        /// <summary>
        /// The corporation's row in its league; null for an unknown corporation.
        /// </summary>
        private void GetLeagueCorporation(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<ClientToGameProtocol.GetLeagueCorporation>().CorporationId;
            var row = _corporations.ById.TryGetValue(id, out var corporation)
                ? LeagueCorporations(MemberInfo(corporation).LeagueId).FirstOrDefault(r => r.Id == id)
                : null;
            callback(row.MessagePackSerialize());
            Log.Write("game", "GetLeagueCorporation " + id + ": " + (row != null ? "league " + row.LeagueId + " #" + row.LeaguePosition : "none"));
        }

        /// <summary>
        /// The event points that a command earns in the current events of its kind, by the
        /// shared DailyEventCalculator from the resources it spent: building and research in
        /// Constructing, unit production in UnitsProduction, repair in UnitsRepair.
        /// </summary>
        private void CountEventPoints(ICommand command, Resources before)
        {
            var planet = _account.GetUser(_world)?.Planets.Planet;
            if (planet == null)
                return;
            var after = planet.Resources;
            var spent = new Resources
            {
                Metal = Math.Max(0, before.Metal - after.Metal),
                Polymer = Math.Max(0, before.Polymer - after.Polymer),
                AM = Math.Max(0, before.AM - after.AM),
            };
            EventType type;
            long points;
            switch (command)
            {
                case StartBuildingProcessCmd _:
                    type = EventType.Constructing;
                    points = DailyEventCalculator.ForBuilding(spent);
                    break;
                case StartResearchCmd _:
                    type = EventType.Constructing;
                    points = DailyEventCalculator.ForTechUpgrade(spent);
                    break;
                case StartUnitProductionCmd _:
                    type = EventType.UnitsProduction;
                    points = DailyEventCalculator.ForUnitProduction(spent);
                    break;
                case StartUnitsRepairingCmd _:
                    type = EventType.UnitsRepair;
                    points = DailyEventCalculator.ForUnitRepair(spent);
                    break;
                default:
                    return;
            }
            if (points <= 0)
                return;
            var now = DateTime.UtcNow;
            foreach (var start in EventSchedule.Starts(now).Where(s => s.Params.Type == type && s.Time <= now && now < s.Time.AddMinutes(s.Params.DurationM)))
            {
                var id = EventSchedule.UniqueId(start);
                _account.EventPoints.TryGetValue(id, out var had);
                _account.EventPoints[id] = had + points;
                Log.Write("game", "event " + start.Params.EventId + ": user " + _account.Id + " +" + points + " = " + (had + points));
                ReachMilestones(start, id, points, command.GetType().Name);
            }
        }

        private static long PointsOf(Account account, Guid eventId)
        {
            return account != null && account.EventPoints.TryGetValue(eventId, out var points) ? points : 0;
        }

        /// <summary>
        /// The users with points in the event (of one corporation, when given), most points first;
        /// RankPosition counts from 0.
        /// </summary>
        private List<DailyEventUser> EventUsers(Guid eventId, StoredCorporation corporation = null)
        {
            var accounts = _world.Accounts.Values
                .Where(account => PointsOf(account, eventId) > 0 && (corporation == null || corporation.Members.ContainsKey(account.Id)))
                .OrderByDescending(account => PointsOf(account, eventId))
                .ThenBy(account => account.Id)
                .ToList();
            return accounts.Select((account, index) =>
            {
                var user = account.GetUser(_world);
                return new DailyEventUser
                {
                    UserId = account.Id,
                    Name = account.Name,
                    AvatarUrl = user?.AvatarUrl,
                    Corporation = user != null ? CorporationOf(user) : null,
                    LeagueId = user != null ? LeaguesParams.Instance.GetUserLeague(user.Power) : 0,
                    Points = PointsOf(account, eventId),
                    RankPosition = index,
                };
            }).ToList();
        }

        /// <summary>
        /// The corporations whose members have points in the event, by their members' points
        /// together.
        /// </summary>
        private List<DailyEventCorporation> EventCorporations(Guid eventId)
        {
            var corporations = _corporations.ById.Values
                .Select(corporation => new { corporation, points = corporation.Members.Keys.Sum(id => PointsOf(AccountById(id), eventId)) })
                .Where(c => c.points > 0)
                .OrderByDescending(c => c.points)
                .ThenBy(c => c.corporation.Info.CorporationId)
                .ToList();
            return corporations.Select((c, index) => new DailyEventCorporation
            {
                CorporationId = c.corporation.Info.CorporationId,
                Info = Public(MemberInfo(c.corporation)),
                Points = c.points,
                RankPosition = index,
            }).ToList();
        }

        /// <summary>
        /// The user's own row (or its corporation's, in a corporate event) of a current event;
        /// null when it has no points there yet (the client shows it unranked).
        /// </summary>
        private RankingEntity EventEntity(EventParams eventParams, Guid eventId)
        {
            if (_account == null)
                return null;
            if (!eventParams.Corporate)
                return EventUsers(eventId).FirstOrDefault(row => row.UserId == _account.Id);
            var own = _corporations.OfUser(_account.Id);
            return own == null ? null : EventCorporations(eventId).FirstOrDefault(row => row.CorporationId == own.Info.CorporationId);
        }

        private static List<T> Page<T>(List<T> rows, PageInfo page)
        {
            var skipped = rows.Skip(Math.Max(0, page.Skip));
            return (page.Take > 0 ? skipped.Take(page.Take) : skipped).ToList();
        }

        private void GetPersonalEventTop(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetPersonalEventTop>();
            var users = Page(EventUsers(request.EventId), request.Page);
            callback(new ClientToGameProtocol.GetPersonalEventTopResponse { Users = users }.MessagePackSerialize());
            Log.Write("game", "GetPersonalEventTop " + request.EventId + " answered: " + users.Count);
        }

        private void GetCorporationPersonalEventTop(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetCorporationPersonalEventTop>();
            _corporations.ById.TryGetValue(request.CorporationId, out var corporation);
            var users = corporation == null ? new List<DailyEventUser>() : Page(EventUsers(request.EventId, corporation), request.Page);
            callback(new ClientToGameProtocol.GetCorporationPersonalEventTopResponse { Users = users }.MessagePackSerialize());
            Log.Write("game", "GetCorporationPersonalEventTop " + request.EventId + " of " + request.CorporationId + " answered: " + users.Count);
        }

        private void GetCorporateEventTop(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetCorporateEventTop>();
            var corporations = Page(EventCorporations(request.EventId), request.Page);
            callback(new ClientToGameProtocol.GetCorporateEventTopResponse { Corporations = corporations }.MessagePackSerialize());
            Log.Write("game", "GetCorporateEventTop " + request.EventId + " answered: " + corporations.Count);
        }

        #endregion
    }
}
