// Stand-in for the game's servers: the game session's handlers that answer from the stand-in's
// world (accounts, map, events) and run commands through the shared logic.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.SharedLogic.Transferable;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using SA.Shared.Protocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        public World World => _world;
    }

    public sealed partial class GameSession
    {
        private Account _account;
        private LoadQuadsCmdInfo _listenedQuads;

        private World _world => _host.World;

        partial void AddWorldHandlers()
        {
            if (_world == null)
                return;
            _communicator.Add(new Protocol.ClientConnectAndVerify(ClientConnectAndVerify));
            _communicator.Add(new Protocol.ClientReconnect(ClientReconnect));
            _communicator.Add(new Protocol.ClientUserReady(ClientUserReady));
            _communicator.Add(new Protocol.GetCurrentEvents(GetCurrentEvents));
            _communicator.Add(new Protocol.GetNextEvents(GetNextEvents));
            _communicator.Add(new Protocol.ExecuteCommand(ExecuteCommand));
            _communicator.Add(new Protocol.ListenToQuadChanges(ListenToQuadChanges));
            _communicator.Add(new Protocol.LoadDataForQuads(LoadDataForQuads));
            _communicator.Add(new Protocol.GetZoom(GetZoom));
            _communicator.Add(new Protocol.GetPlanetInfoCommand(GetPlanetInfoCommand));
            _communicator.Add(new Protocol.GetForeignFlights(GetForeignFlights));
            _communicator.Add(new Protocol.BuyPromo(BuyPromo));
            _communicator.Add(new Protocol.ConfirmTimelineProcessStarted(ConfirmTimelineProcessStarted));
            _communicator.Add(new Protocol.ConfirmTimelineProcessCompleted(ConfirmTimelineProcessCompleted));
            AddUserHandlers();
            AddCorporationHandlers();
            AddItemHandlers();
        }

        /// <summary>
        /// Quests, tutorial and promos (GameSessionItems.cs).
        /// </summary>
        partial void AddItemHandlers();

        partial void OnUserReady();

        partial void TickItems();

        /// <summary>
        /// Users, names, leagues and event tops (GameSessionUsers.cs).
        /// </summary>
        partial void AddUserHandlers();

        /// <summary>
        /// Corporations (GameSessionCorporation.cs).
        /// </summary>
        partial void AddCorporationHandlers();

        partial void OnClosed()
        {
            if (_account != null)
            {
                _account.Ready = false;
                _account.TimelineCompleted -= PushTimelineCompleted;
            }
        }

        /// <summary>
        /// The user's timelines run out on the stand-in's copy too, and the client hears of each.
        /// </summary>
        partial void TickWorld()
        {
            if (_account == null || !_account.Ready)
                return;
            AdvanceWorld();
            try
            {
                TickItems();
                _account.Save();
                CheckLeagueChange();
                FinishEvents();
            }
            catch (Exception e)
            {
                Log.Write("game", "timelines of user " + _account.Id + ": " + e);
            }
        }

        private void PushTimelineCompleted(int timelineId)
        {
            _communicator.Get<Protocol.CompleteTimelineProcessCommand>()?.Invoke(
                new GameToClientProtocol.CompleteTimelineProcessCommand { TimelineId = timelineId, CanFinishLocally = true }.MessagePackSerialize());
            Log.Write("game", "timeline " + timelineId + " of user " + _account.Id + " completed");
        }

        /// <summary>
        /// The account this session plays; its timeline completions go to this client.
        /// </summary>
        private void SetAccount(Account account)
        {
            if (_account == account)
                return;
            var previous = _account;
            if (_account != null)
                _account.TimelineCompleted -= PushTimelineCompleted;
            _account = account;
            if (_account != null)
                _account.TimelineCompleted += PushTimelineCompleted;
            TrackCorporationSession(previous);
        }

        private void ClientConnectAndVerify(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.ClientConnectAndVerify>();
            var connection = request.ConnectionData;
            Log.Write("game", "ClientConnectAndVerify from profile " + _connection.ProfileId + ", protocol " + connection?.ClientGameProtocolVersion);

            // A client of another game protocol is told to update.
            if (connection == null || connection.ClientGameProtocolVersion != Protocol.GameProtocolVersion)
            {
                callback(DataResult<VerificationResult>.CreateSuccessData(new VerificationResult
                {
                    Result = false,
                    Message = "UPDATE_NEEDED",
                }).MessagePackSerialize());
                return;
            }

            if (!_world.Accounts.TryGetValue(_connection.ProfileId ?? string.Empty, out var account))
                account = Account.Create(_world, _connection.ProfileId ?? string.Empty, connection);
            SetAccount(account);
            _account?.ApplyRights(_world);
            if (_account == null)
            {
                callback(DataResult<VerificationResult>.CreateSuccessData(new VerificationResult
                {
                    Result = false,
                    Message = "No free planet left in the galaxy",
                }).MessagePackSerialize());
                return;
            }

            // A returning user's timelines catch up before its state goes out.
            _account.Advance?.Invoke();
            _account.Save();
            var result = new VerificationResult
            {
                // The stand-in serves the same params files that the client loads.
                UpdateParams = false,
                Result = true,
                StartData = StartData(),
                MapStatus = new StaticMapStatus
                {
                    SettingsUpdate = _world.Data.MapSettings,
                    GalaxyCenter = _world.Map.GalaxyCenter,
                    GalaxyRadius = _world.Map.GalaxyRadius,
                    Hash = _world.Map.Hash,
                },
                Realm = _world.Data.Realm,
                MapType = _world.Data.MapType,
            };
            callback(DataResult<VerificationResult>.CreateSuccessData(result).MessagePackSerialize());
            Log.Write("game", "ClientConnectAndVerify answered: user " + _account.Id + ", map " + result.MapType);
        }

        private void ClientReconnect(byte[] data, Action<byte[]> callback)
        {
            data.MessagePackDeserialize<ClientToGameProtocol.ClientReconnect>();
            if (_account == null && _world.Accounts.TryGetValue(_connection.ProfileId ?? string.Empty, out var account))
                SetAccount(account);
            var result = _account != null
                ? DataResult<StartSessionData>.CreateSuccessData(StartData())
                : DataResult<StartSessionData>.CreateFailedData(ResultErrorCode.None, "No user for profile " + _connection.ProfileId);
            callback(result.MessagePackSerialize());
            Log.Write("game", "ClientReconnect answered: " + (_account != null ? "user " + _account.Id : "no user"));
        }

        private void ClientUserReady(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.ClientUserReady>();
            VoidResult result;
            if (_account == null)
            {
                result = VoidResult.CreateFailed(ResultErrorCode.None, "Not verified");
            }
            else
            {
                _account.Ready = true;
                _account.LastReportNumber = Math.Max(_account.LastReportNumber, request.LastReportNumber);
                result = VoidResult.CreateSuccess();
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "ClientUserReady answered: " + result.Result + (request.Reconnect ? " (reconnect)" : ""));
            if (_account != null)
                SendOfflineReports(request.LastReportNumber);
            // The client attaches to the messenger once it hears its contact id.
            if (ContactIdOf(_account) != 0)
                _communicator.Get<Protocol.SendContactId>()?.Invoke(new GameToClientProtocol.SendContactId { ContactId = ContactIdOf(_account) }.MessagePackSerialize());
            if (result.Success)
                OnUserReady();
        }

        /// <summary>
        /// The messenger contact of a user: the messenger frontend makes the profile id that the
        /// client attaches with its contact id.
        /// </summary>
        private static long ContactIdOf(Account account)
        {
            return account != null && long.TryParse(account.ProfileId, out var contactId) ? contactId : 0;
        }

        private void GetCurrentEvents(Action<byte[]> callback)
        {
            var now = DateTime.UtcNow;
            var current = EventSchedule.Starts(now)
                .Where(start => start.Time <= now && now < start.Time.AddMinutes(start.Params.DurationM) && TakesPart(start.Params))
                .Select(start => new PersonalDailyEventTransferable
                {
                    EventId = start.Params.EventId,
                    StartTime = start.Time,
                    LeagueId = EventLeague(start.Params),
                    UniqueId = EventSchedule.UniqueId(start),
                    Milestones = start.Params.Milestones,
                    Rewards = start.Params.Rewards,
                    EntityInfo = EventEntity(start.Params, EventSchedule.UniqueId(start)),
                })
                .ToList();
            callback(new ClientToGameProtocol.GetCurrentEventsResponse { CurrentEvents = current }.MessagePackSerialize());
            Log.Write("game", "GetCurrentEvents answered: " + current.Count);
        }

        private void GetNextEvents(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.GetNextEvents>();
            var now = DateTime.UtcNow;
            var next = EventSchedule.Starts(now)
                .Where(start => start.Time > now && TakesPart(start.Params))
                .OrderBy(start => start.Time)
                .Take(Math.Max(0, request.Count))
                .Select(start => new DailyEventTransferable { EventId = start.Params.EventId, StartTime = start.Time })
                .ToList();
            callback(new ClientToGameProtocol.GetNextEventsResponse { NextEvents = next }.MessagePackSerialize());
            Log.Write("game", "GetNextEvents(" + request.Count + ") answered: " + next.Count);
        }

        /// <summary>
        /// The command runs on the stand-in's copy of the user, through the same shared logic as on
        /// the client; its result goes back.
        /// </summary>
        private void ExecuteCommand(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.ExecuteCommand>();
            var command = request.Command;
            VoidResult result;
            if (command == null)
            {
                result = VoidResult.CreateFailed(ResultErrorCode.None, "No command");
            }
            else
            {
                try
                {
                    var user = _account?.GetUser(_world);
                    if (user == null)
                        throw new InvalidOperationException("No user to run " + command.GetType().Name + " on");
                    _account.Advance?.Invoke();
                    var resourcesBefore = user.Planets.Planet?.Resources ?? default(Resources);
                    SyncGalaxy(user);
                    var outgoing = OutgoingFlights(user);
                    var firstNewTimeline = user.Timelines.LastTimelineProcessId;
                    result = command.Validate(user);
                    if (result.Success)
                        result = command.Execute(user);
                    if (result.Success)
                    {
                        _account.Save();
                        CountEventPoints(command, resourcesBefore);
                        Publish(_account);
                        WarnTargets(user, outgoing);
                        // The client hears of each timeline that the command started.
                        for (var id = firstNewTimeline; id < user.Timelines.LastTimelineProcessId; id++)
                        {
                            if (user.Timelines.TimelineProcessExists(id))
                                _communicator.Get<Protocol.ConfirmTimelineProcessCreation>()?.Invoke(
                                    new GameToClientProtocol.ConfirmTimelineProcessCreation { TimelineId = id }.MessagePackSerialize());
                        }
                    }
                }
                catch (SharedException e)
                {
                    // The shared logic's own refusal (e.g. a cheat without the right to use cheats) goes back as its code.
                    Log.Write("game", command.GetType().Name + " refused: " + e.Code);
                    result = VoidResult.CreateFailed(e.Code);
                }
                catch (Exception e)
                {
                    Log.Write("game", command.GetType().Name + " crashed: " + e);
                    result = VoidResult.CreateCrashed(ResultErrorCode.None, e.Message);
                }
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "ExecuteCommand " + (command != null ? command.GetType().Name : "null") + ": " + result);
        }

        private void ListenToQuadChanges(byte[] data)
        {
            _listenedQuads = data.MessagePackDeserialize<ClientToGameProtocol.ListenToQuadChanges>().Data;
            Log.Write("game", "ListenToQuadChanges: " + (_listenedQuads?.NodesAddresses?.Length ?? 0) + " quads");
        }

        private void LoadDataForQuads(byte[] data, Action<byte[]> callback)
        {
            var info = data.MessagePackDeserialize<ClientToGameProtocol.LoadDataForQuads>().Data;
            var addresses = info?.NodesAddresses ?? new byte[0][];
            var quads = new QuadInfo[addresses.Length];
            for (var i = 0; i < addresses.Length; i++)
            {
                var rect = Quads.RectOf(addresses[i]);
                var planets = _world.Planets.Values.Where(planet => rect.Contains(planet.Id)).ToArray();
                var timestamp = planets.Length > 0 ? planets.Max(planet => planet.DynamicTimeStamp.Ticks) : 0;
                var known = info.Timestamps != null && i < info.Timestamps.Length ? info.Timestamps[i] : 0;
                quads[i] = new QuadInfo
                {
                    // A quad that the client holds at its latest change goes without entities.
                    PlanetInfos = known != 0 && known >= timestamp
                        ? new PlanetInfoDynamic[0]
                        : planets.Select(planet => planet.ToPlanetDynamicInfo()).ToArray(),
                    NpcInfos = _world.Npcs.Where(npc => rect.Contains(npc.PlanetId)).ToArray(),
                    Timestamp = timestamp,
                };
            }
            callback(new LoadQuadsInfo { QuadInfos = quads }.MessagePackSerialize());
            Log.Write("game", "LoadDataForQuads answered: " + quads.Length + " quads, " + quads.Sum(q => q.PlanetInfos.Length) + " planets");
        }

        private void GetZoom(byte[] data, Action<byte[]> callback)
        {
            var info = data.MessagePackDeserialize<ClientToGameProtocol.GetZoom>().Data;
            var rect = new Quads.Area(info.LeftTop.X, info.LeftTop.Y, info.LeftTop.X + info.Width, info.LeftTop.Y + info.Height);
            var planets = _world.Planets.Values.Where(planet => rect.Contains(planet.Id))
                .Select(planet => planet.ToPlanetDynamicInfo()).ToArray();
            var flights = FlightsIn(rect);
            callback(new ZoomInfo
            {
                PlanetDynamicInfos = planets,
                NpcInfos = _world.Npcs.Where(npc => rect.Contains(npc.PlanetId)).ToArray(),
                Flights = flights,
            }.MessagePackSerialize());
            Log.Write("game", "GetZoom answered: " + planets.Length + " planets, " + flights.Length + " flights");
        }

        private void GetPlanetInfoCommand(byte[] data, Action<byte[]> callback)
        {
            var planetId = data.MessagePackDeserialize<ClientToGameProtocol.GetPlanetInfoCommand>().PlanetId;
            DynamicInfo info = _world.Planets.TryGetValue(planetId, out var planet)
                ? planet.ToPlanetDynamicInfo()
                : (DynamicInfo)_world.Npcs.FirstOrDefault(npc => npc.PlanetId.Equals(planetId)) ?? new GalaxyPlanet(planetId).ToPlanetDynamicInfo();
            callback(info.MessagePackSerialize());
            Log.Write("game", "GetPlanetInfoCommand " + planetId.X + ";" + planetId.Y + " answered");
        }

        /// <summary>
        /// A timeline that the client started is confirmed once the stand-in's copy of the user has
        /// given out its id.
        /// </summary>
        private void ConfirmTimelineProcessStarted(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<ClientToGameProtocol.ConfirmTimelineProcessStarted>().TimelineId;
            callback(ConfirmTimeline(id, false).MessagePackSerialize());
        }

        /// <summary>
        /// A timeline is confirmed complete once it has run out on the stand-in's copy of the user.
        /// </summary>
        private void ConfirmTimelineProcessCompleted(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<ClientToGameProtocol.ConfirmTimelineProcessCompleted>().TimelineId;
            callback(ConfirmTimeline(id, true).MessagePackSerialize());
        }

        private VoidResult ConfirmTimeline(int id, bool completed)
        {
            VoidResult result;
            try
            {
                var user = _account?.GetUser(_world);
                if (user == null)
                    return VoidResult.CreateFailed(ResultErrorCode.None, "Not verified");
                _account.Advance?.Invoke();
                _account.Save();
                var issued = id < user.Timelines.LastTimelineProcessId;
                var running = user.Timelines.TimelineProcessExists(id);
                result = issued && (!completed || !running)
                    ? VoidResult.CreateSuccess()
                    : VoidResult.CreateFailed(ResultErrorCode.None, "Timeline " + id + (issued ? " still runs" : " not started"));
            }
            catch (Exception e)
            {
                Log.Write("game", "timeline " + id + ": " + e);
                result = VoidResult.CreateCrashed(ResultErrorCode.None, e.Message);
            }
            Log.Write("game", "ConfirmTimelineProcess" + (completed ? "Completed " : "Started ") + id + ": " + result);
            return result;
        }

        /// <summary>
        /// The flights of other users on their way to the user's planet (GameSessionFlights.cs).
        /// </summary>
        private void GetForeignFlights(Action<byte[]> callback)
        {
            var flights = _account != null ? ForeignFlights() : new FlightPublicInfo[0];
            callback(flights.MessagePackSerialize());
            if (flights.Length > 0)
                Log.Write("game", "GetForeignFlights answered: " + flights.Length);
        }

        /// <summary>
        /// The stand-in checks no store receipt: every purchase is answered as not paid.
        /// </summary>
        private void BuyPromo(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<ClientToGameProtocol.BuyPromo>();
            var result = CheckPromoPurchase(request);
            callback(result.MessagePackSerialize());
            Log.Write("game", "BuyPromo " + request.PromoId + " answered: " + result);
        }
    }

    /// <summary>
    /// The repeatable events of EventsParams laid on the calendar: each starts its period's
    /// StartTimeFromPeriodStartM minutes after the period begins.
    /// </summary>
    public static class EventSchedule
    {
        public struct Start
        {
            public RepeatableEventParams Params;
            public DateTime Time;
        }

        /// <summary>
        /// The starts in the period before the current one, the current one and the next one.
        /// </summary>
        public static IEnumerable<Start> Starts(DateTime now)
        {
            var events = EventsParams.Instance?.Events;
            if (events == null)
                yield break;
            var period = PeriodStart(now);
            var length = TimeSpan.FromMinutes(EventsParams.Instance.WholePeriodM > 0 ? EventsParams.Instance.WholePeriodM : PeriodLength().TotalMinutes);
            for (var shift = -1; shift <= 1; shift++)
            {
                foreach (var repeatable in events.OfType<RepeatableEventParams>())
                    yield return new Start { Params = repeatable, Time = period + TimeSpan.FromTicks(length.Ticks * shift) + TimeSpan.FromMinutes(repeatable.StartTimeFromPeriodStartM) };
            }
        }

        public static Guid UniqueId(Start start)
        {
            var bytes = new byte[16];
            BitConverter.GetBytes(start.Params.EventId).CopyTo(bytes, 0);
            BitConverter.GetBytes(start.Time.Ticks).CopyTo(bytes, 8);
            return new Guid(bytes);
        }

        private static TimeSpan PeriodLength()
        {
            switch (EventsParams.Instance.PeriodType)
            {
                case EventsParams.EventPeriodType.Week:
                    return TimeSpan.FromDays(7);
                case EventsParams.EventPeriodType.Hour:
                    return TimeSpan.FromHours(1);
                default:
                    return TimeSpan.FromDays(1);
            }
        }

        private static DateTime PeriodStart(DateTime now)
        {
            switch (EventsParams.Instance.PeriodType)
            {
                case EventsParams.EventPeriodType.Week:
                    return now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
                case EventsParams.EventPeriodType.Hour:
                    return new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, DateTimeKind.Utc);
                default:
                    return now.Date;
            }
        }
    }

    /// <summary>
    /// The client's map quad tree: the root covers the whole map in planet coordinates, and each
    /// byte of an address picks a child (0 right-low, 1 left-low, 2 left-high, 3 right-high).
    /// </summary>
    public static class Quads
    {
        public struct Area
        {
            public float XMin, YMin, XMax, YMax;

            public Area(float xMin, float yMin, float xMax, float yMax)
            {
                XMin = xMin;
                YMin = yMin;
                XMax = xMax;
                YMax = yMax;
            }

            public bool Contains(PlanetId id)
            {
                return id.X >= XMin && id.X <= XMax && id.Y >= YMin && id.Y <= YMax;
            }
        }

        public static Area RectOf(byte[] address)
        {
            var min = GalaxyUtils.ArrayCoordToPlanetId(0, 0);
            var max = GalaxyUtils.ArrayCoordToPlanetId(SA.Shared.Logic.Modules.World.MapLogic.Map.Settings.XMapDimension - 1,
                SA.Shared.Logic.Modules.World.MapLogic.Map.Settings.YMapDimension - 1);
            var area = new Area(min.X, min.Y, max.X, max.Y);
            foreach (var index in address ?? new byte[0])
            {
                var midX = (area.XMin + area.XMax) / 2f;
                var midY = (area.YMin + area.YMax) / 2f;
                switch (index)
                {
                    case 0:
                        area = new Area(midX, area.YMin, area.XMax, midY);
                        break;
                    case 1:
                        area = new Area(area.XMin, area.YMin, midX, midY);
                        break;
                    case 2:
                        area = new Area(area.XMin, midY, midX, area.YMax);
                        break;
                    default:
                        area = new Area(midX, midY, area.XMax, area.YMax);
                        break;
                }
            }
            return area;
        }
    }
}
