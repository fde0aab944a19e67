// Stand-in for the game's servers: flights reaching their end. Every user's timelines run on the
// stand-in's copy (FlightsModule, FleetFlight, PlainFlight keep the flights in time); a flight that
// reaches its target is handed to ServerMissionHandler and resolved here through the shared logic
// (BattleCalculator for an attack, the target's planet for espionage; the shared data holds no fleet
// of an NPC station, so a flight at one comes back as mission impossible). The reports go to each user
// involved: applied to the stand-in's copy by the shared MissionReportHandler, sent to the client
// while it plays, and kept for the offline reports at its next login. The defender hears of an
// incoming attack or spy (WarningReport, foreign flight) and of its recall (WarningCanceledReport).
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.Battle;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Bonuses;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
using SA.Shared.Logic.Storable.Reports.Participants;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Protocol;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;

namespace StandInServer
{
    /// <summary>
    /// The mission of a flight that has reached its target waits for the stand-in to resolve it.
    /// </summary>
    public sealed class ServerMissionHandler : IMissionHandler
    {
        private readonly World _world;

        public ServerMissionHandler(World world)
        {
            _world = world;
        }

        public void HandleMission(Flight flight)
        {
            _world.ArrivedFlights.Add(flight);
        }
    }

    /// <summary>
    /// The shared handler of mission reports, applied to the stand-in's copy of a user.
    /// </summary>
    public sealed class ServerMissionReportHandler : MissionReportHandler
    {
        public ServerMissionReportHandler(User user) : base(user)
        {
        }
    }

    public sealed partial class GameSession
    {
        /// <summary>
        /// The timelines of every user run out (players away included), then the flights that
        /// arrived are resolved and each planet goes on the map as its owner has it now.
        /// </summary>
        private void AdvanceWorld()
        {
            foreach (var account in _world.Accounts.Values.ToList())
            {
                try
                {
                    if (account.GetUser(_world) == null)
                        continue;
                    account.Advance?.Invoke();
                }
                catch (Exception e)
                {
                    Log.Write("game", "timelines of user " + account.Id + ": " + e);
                }
            }
            ResolveArrivals();
            foreach (var account in _world.Accounts.Values.ToList())
                Publish(account);
        }

        /// <summary>
        /// The world's planet of an account takes what its owner's copy holds (power, shield, MCC
        /// level), so that others see it on the map and the shared checks read it.
        /// </summary>
        private void Publish(Account account)
        {
            var user = account.GetUser(_world);
            if (user == null)
                return;
            account.Save();
            var own = user.Galaxy.GetEntity(user.HomePlanetId) as GalaxyPlanet;
            var info = own != null ? own.ToPlanetDynamicInfo() : account.Planet.ToPlanetDynamicInfo();
            info.PlanetId = account.Planet.Id;
            info.UserId = account.Id;
            info.UserName = user.Name;
            info.AvatarUrl = user.AvatarUrl;
            info.Score = user.Power;
            info.MccLevel = user.Planets.Planet.MccLevel;
            info.ReportEntityId = user.UserReportId;
            info.TimeStamp = account.Planet.DynamicTimeStamp;
            account.Planet.SetDynamicInfo(info);
        }

        /// <summary>
        /// The user's galaxy holds the other planets and the NPC stations of the world as they are
        /// now, so that the shared flight checks find their targets.
        /// </summary>
        private void SyncGalaxy(User user)
        {
            if (!(user.Galaxy is UserGalaxy galaxy))
                return;
            foreach (var planet in _world.Planets.Values.ToList())
            {
                if (!planet.Id.Equals(user.HomePlanetId))
                    galaxy.AddPlanet(planet.ToPlanetDynamicInfo(), false);
            }
            foreach (var npc in _world.Npcs)
                galaxy.CreateAndAddNpcStation(npc, false);
        }

        private Account AccountOf(int userId)
        {
            return _world.Accounts.Values.FirstOrDefault(account => account.Id == userId);
        }

        private void ResolveArrivals()
        {
            while (_world.ArrivedFlights.Count > 0)
            {
                var flight = _world.ArrivedFlights[0];
                _world.ArrivedFlights.RemoveAt(0);
                try
                {
                    Resolve(flight);
                }
                catch (Exception e)
                {
                    Log.Write("game", "flight " + flight.Id + " of user " + flight.User.Id + ": " + e);
                }
            }
        }

        /// <summary>
        /// An attack is fought, a spy reads the target; a target that is gone, or a mission the
        /// stand-in does not resolve, makes the mission impossible and the flight comes back.
        /// </summary>
        private void Resolve(Flight flight)
        {
            var owner = AccountOf(flight.User.Id);
            var targetAccount = _world.Planets.TryGetValue(flight.TargetPlanetId, out var planet) ? AccountOf(planet.UserId) : null;
            var target = targetAccount?.GetUser(_world);
            Log.Write("game", "flight " + flight.Id + " of user " + flight.User.Id + " (" + flight.Mission + ") reached " +
                flight.TargetPlanetId.X + ";" + flight.TargetPlanetId.Y);
            if (target != null && target != flight.User)
            {
                targetAccount.Advance?.Invoke();
                switch (flight.Mission)
                {
                    case FlightMissionType.Attack when flight is FleetFlight fleetFlight:
                        Battle(owner, fleetFlight, targetAccount, target);
                        return;
                    case FlightMissionType.GeneralEspionage:
                    case FlightMissionType.FleetEspionage:
                        Espionage(owner, flight, targetAccount, target);
                        return;
                }
            }
            var impossible = MissionImpossibleReport.Create(flight.Id, target == null ? MissionImpossibleCode.NoTarget : MissionImpossibleCode.BadTarget);
            new ServerMissionReportHandler(flight.User).Apply(impossible);
            Deliver(owner, impossible);
        }

        private void Battle(Account attackerAccount, FleetFlight flight, Account defenderAccount, User defender)
        {
            var attacker = flight.User;
            var planet = defender.Planets.Planet;
            var result = new BattleCalculator().Battle(
                new Combatant(attacker.Technologies.ToTechnologyInfo(), attacker.Buffs.GetCombatBoosts().ToList(), flight.Fleet, flight.HomePlanetId, attacker.Power),
                new DefendingCombatant(defender.Technologies.ToTechnologyInfo(), defender.Buffs.GetCombatBoosts().ToList(), planet.Fleet, planet.Id, defender.Power));

            var report = result.GetAsReport();
            report.FlightId = flight.Id;
            report.Mission = flight.Mission;
            report.Attacker.SetInfo(attacker, attacker.Planets.Planet);
            report.Defender.SetInfo(defender, planet);
            report.Attacker.SetDeadAttackerPower(attacker);
            report.Defender.SetDeadDefenderPower(defender);

            // The debris of all dead units; the winner recycles its share, and a winning attacker
            // loads what its cargo holds of it and of the resources that the bank leaves open.
            var debris = BattleCalculator.CalculateDebris(report.GetAllDeadUnits());
            var win = report.Result == BattleReport.ResultType.Win;
            var recycled = BattleCalculator.CalculateRecycledDebris(debris, win ? (IBonusApplicator)attacker.Bonuses : defender.Bonuses);
            var loaded = win
                ? flight.Fleet.CalculateRecycledAndCapturedResources(recycled, planet.ResourcesUnprotectedByBank())
                : new Fleet.ResourcesToLoad(default(Resources), default(Resources));
            report.Debris = debris;
            report.UserResources = new BattleReport.BattleResources
            {
                Debris = debris,
                RecycledDebris = recycled,
                CapturedDebris = loaded.CapturedDebris,
                CapturedResources = loaded.CapturedResources,
                TotalResources = planet.Resources,
            };
            Log.Write("game", "battle of flight " + flight.Id + ": " + report.Result + ", attacker lost " + Count(report.Attacker.DeadUnits) +
                " units, defender lost " + Count(report.Defender.DeadUnits));

            var defenderReport = report.ShallowCopy();
            new ServerMissionReportHandler(attacker).Apply(report);
            new ServerMissionReportHandler(defender).Apply(defenderReport);
            Deliver(attackerAccount, report);
            Deliver(defenderAccount, defenderReport);
        }

        private void Espionage(Account spyAccount, Flight flight, Account targetAccount, User target)
        {
            var spy = flight.User;
            var planet = target.Planets.Planet;
            var targetEntity = spy.Galaxy.GetEntity(flight.TargetPlanetId) ?? targetAccount.Planet;
            var report = new EspionageReport
            {
                FlightId = flight.Id,
                Success = true,
                Resources = planet.Resources,
                Ships = Entities(planet.Fleet.ConvertUnitFleetToUnitsInfo(UnitParams.CategoryType.Defense)),
                DefenceUnits = Entities(planet.Fleet.ConvertUnitFleetToUnitsInfo().Where(unit => GameParams.Instance.GetUnitParams(unit.Id).Category == UnitParams.CategoryType.Defense)),
                Buildings = planet.Buildings.Values.Select(building => new EntityInfo { Id = building.Params.Id, Value = building.Level }).ToList(),
                Technologies = target.Technologies.ToTechnologyInfo().Select(technology => new EntityInfo { Id = technology.Id, Value = technology.Level }).ToList(),
                Boosts = target.Buffs.GetCombatBoosts().ToList(),
                ShipsInBunkerCount = planet.BunkerBuilding?.Fleet?.UnitsCount ?? 0,
                ShipPower = planet.Fleet.ShipUnitsPower,
                DefensePower = planet.Fleet.DefenseUnitsPower,
                InitiatorParticipant = new UserParticipantInfo(spy.Galaxy.GetEntity(spy.HomePlanetId) ?? spyAccount.Planet),
                OpponentParticipant = new UserParticipantInfo(targetEntity),
            };
            report.ShipUnitsCount = report.Ships.Sum(unit => unit.Value);
            report.DefenseUnitsCount = report.DefenceUnits.Sum(unit => unit.Value);
            var defenderReport = new DefenderEspionageReport
            {
                InitiatorParticipantInfo = report.InitiatorParticipant,
                SpiedPlanetId = planet.Id,
                SpiedUserId = target.Id,
                EnemyUnitsCount = flight.UnitsCount,
            };
            Log.Write("game", "espionage of flight " + flight.Id + ": " + report.ShipUnitsCount + " ships, " + report.DefenseUnitsCount + " defense units seen");

            new ServerMissionReportHandler(spy).Apply(report);
            new ServerMissionReportHandler(target).Apply(defenderReport);
            Deliver(spyAccount, report);
            Deliver(targetAccount, defenderReport);
        }

        private static List<EntityInfo> Entities(IEnumerable<UnitInfo> units)
        {
            return units.Select(unit => new EntityInfo { Id = unit.Id, Value = unit.Count }).ToList();
        }

        private static int Count(List<UnitInfo> units)
        {
            return units?.Sum(unit => unit.Count) ?? 0;
        }

        /// <summary>
        /// The report takes the user's next number, is kept for the offline reports and goes to the
        /// user's client while it plays.
        /// </summary>
        private void Deliver(Account account, Report report)
        {
            if (account == null)
                return;
            report.Id = ++account.LastReportNumber;
            report.IsUnread = true;
            _world.ReportsOf(account.Id).Add(report);
            account.Save();
            var online = SessionOf(account);
            online?.PushNotice(report);
            Log.Write("game", report.GetType().Name + " " + report.Id + " to user " + account.Id + (online == null ? " (offline)" : ""));
        }

        private GameSession SessionOf(Account account)
        {
            return account.Ready && _corporations.Sessions.TryGetValue(account.Id, out var session) ? session : null;
        }

        /// <summary>
        /// After login, the reports that the client has not had yet.
        /// </summary>
        private void SendOfflineReports(int lastReportNumber)
        {
            var reports = _world.ReportsOf(_account.Id).Where(report => report.Id > lastReportNumber).ToArray();
            if (reports.Length == 0)
                return;
            _communicator.Get<Protocol.OfflineReportsCommand>()?.Invoke(
                new GameToClientProtocol.OfflineReportsCommand { Reports = reports }.MessagePackSerialize());
            Log.Write("game", "OfflineReportsCommand to user " + _account.Id + ": " + reports.Length + " reports");
        }

        /// <summary>
        /// The user's flights on their way to another user's planet.
        /// </summary>
        private List<Flight> OutgoingFlights(User user)
        {
            return user.Flights.Flights.OfType<Flight>()
                .Where(flight => flight.Status == FlightStatusType.ToTarget && _world.Planets.TryGetValue(flight.TargetPlanetId, out var planet) &&
                                 planet.UserId != 0 && planet.UserId != user.Id)
                .ToList();
        }

        /// <summary>
        /// The target's owner hears of each flight that set out at it and of each one recalled.
        /// </summary>
        private void WarnTargets(User user, List<Flight> before)
        {
            var after = OutgoingFlights(user);
            foreach (var flight in after.Except(before))
            {
                Deliver(AccountOf(_world.Planets[flight.TargetPlanetId].UserId), new WarningReport
                {
                    InitiatorParticipant = new UserParticipantInfo(user.Galaxy.GetEntity(user.HomePlanetId) ?? _account.Planet),
                    Flight = ReportInfo(flight),
                });
            }
            foreach (var flight in before.Except(after).Where(flight => flight.Status == FlightStatusType.ToHome))
            {
                if (_world.Planets.TryGetValue(flight.TargetPlanetId, out var planet))
                    Deliver(AccountOf(planet.UserId), new WarningCanceledReport { CanceledFlight = ReportInfo(flight) });
            }
        }

        private static FlightReportInfo ReportInfo(Flight flight)
        {
            var info = FlightPublicInfo.Create(flight);
            return new FlightReportInfo
            {
                Id = info.Id,
                Status = info.Status,
                Mission = info.Mission,
                TimeFlightStarted = info.TimeFlightStarted,
                TimeFlightEnded = info.TimeFlightEnded,
                PlanetFrom = info.PlanetFrom,
                PlanetTo = info.PlanetTo,
                Units = info.Units ?? new List<EntityInfo>(),
            };
        }

        /// <summary>
        /// The flights of other users that start or end in the area, as the map shows them.
        /// </summary>
        private FlightReportInfo[] FlightsIn(Quads.Area area)
        {
            return _world.Accounts.Values.Where(account => account != _account)
                .Select(account => account.GetUser(_world)).Where(user => user != null)
                .SelectMany(user => user.Flights.Flights.OfType<Flight>())
                .Where(flight => area.Contains(flight.HomePlanetId) || area.Contains(flight.TargetPlanetId))
                .Select(ReportInfo)
                .ToArray();
        }

        /// <summary>
        /// The flights of other users on their way to this user's planet.
        /// </summary>
        private FlightPublicInfo[] ForeignFlights()
        {
            var home = _account?.Planet.Id;
            return _world.Accounts.Values.Where(account => account != _account)
                .Select(account => account.GetUser(_world)).Where(user => user != null)
                .SelectMany(user => user.Flights.Flights.OfType<Flight>())
                .Where(flight => flight.Status == FlightStatusType.ToTarget && flight.TargetPlanetId.Equals(home))
                .Select(flight => FlightPublicInfo.Create(flight))
                .ToArray();
        }
    }
}
