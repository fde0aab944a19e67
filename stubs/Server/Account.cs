// Stand-in for the game's servers: one player of the stand-in's world, kept in memory. A new
// account gets a fresh UserInfo with its home planet made by the shared logic
// (UserPlanet.CreateDefaultPlanetInfo from GameParams' start buildings and units); commands then
// run on the account's own User (see ServerUser) through the same shared logic as on the client.
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Quests;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.GalaxyLogic;

namespace StandInServer
{
    public sealed class Account
    {
        /// <summary>
        /// Builds the shared User of an account; set by ServerUser when the shared logic it needs is
        /// there.
        /// </summary>
        public static Func<Account, World, User> UserFactory;

        private User _user;

        private Account(string profileId, int id, UserInfo info, GalaxyPlanet planet)
        {
            ProfileId = profileId;
            Id = id;
            Info = info;
            Planet = planet;
        }

        public string ProfileId { get; }

        public int Id { get; }

        /// <summary>
        /// The stored state; User.ToInfo replaces it after each command.
        /// </summary>
        public UserInfo Info { get; private set; }

        public GalaxyPlanet Planet { get; private set; }

        public string Name => Info.GameStatsModule.Name;

        public int LastReportNumber { get; set; }

        /// <summary>
        /// The user's daily event points, by the event's start (EventSchedule.UniqueId).
        /// </summary>
        public Dictionary<Guid, long> EventPoints { get; } = new Dictionary<Guid, long>();

        /// <summary>
        /// The ended daily events (EventSchedule.UniqueId) whose finished report the user has had.
        /// </summary>
        public HashSet<Guid> FinishedEvents { get; } = new HashSet<Guid>();

        /// <summary>
        /// The user league (LeaguesParams by power) that the user was last told of; null before.
        /// </summary>
        public int? LeagueId { get; set; }

        /// <summary>
        /// Brings the user's timelines up to now; set with the User.
        /// </summary>
        public Action Advance { get; set; }

        /// <summary>
        /// Raised with the id of each of the user's timelines that has run out.
        /// </summary>
        public event Action<int> TimelineCompleted;

        public void OnTimelineCompleted(int timelineId)
        {
            TimelineCompleted?.Invoke(timelineId);
        }

        public bool Ready { get; set; }

        /// <summary>
        /// A new user on the first free planet of the map; null when the map is full.
        /// </summary>
        public static Account Create(World world, string profileId, ConnectionData connection)
        {
            var planetId = world.FreePlanet();
            if (planetId == null)
                return null;

            // The client plays as the user id it connects with (the master server's UserId), and
            // asks for itself by that id.
            var id = int.TryParse(profileId, out var number) && number > 0 && world.Accounts.Values.All(a => a.Id != number)
                ? number
                : world.NextUserId();
            var now = DateTime.UtcNow;
            var name = !string.IsNullOrEmpty(connection?.UserName) ? connection.UserName : "Commander " + id;
            var info = new UserInfo();
            info.GameStatsModule.Name = name;
            info.SystemModule.RealmHistory = new[] { world.Data.Realm };
            info.SystemModule.FirstLoginTime = now;
            info.SystemModule.PreviousLoginTime = now;
            info.SystemModule.LoginTime = now;
            info.SystemModule.LoginCount = 1;
            info.SystemModule.UserReportId = Guid.NewGuid();
            info.SystemModule.InstallationData = connection?.InstallationData;
            info.SystemModule.AvatarUrl = connection?.AvatarUrl;
            info.PlanetsModule.Planet = UserPlanet.CreateDefaultPlanetInfo(planetId.Value, world.Data.StartResources);

            var planet = new GalaxyPlanet(planetId.Value)
            {
                UserId = id,
                UserName = name,
                AvatarUrl = connection?.AvatarUrl,
                DynamicTimeStamp = now,
            };
            world.Planets[planet.Id] = planet;

            var account = new Account(profileId, id, info, planet);
            world.Accounts[profileId] = account;
            Log.Write("game", "new user " + id + " '" + name + "' for profile " + profileId + " on planet " + planet.Id.X + ";" + planet.Id.Y);
            return account;
        }

        /// <summary>
        /// The account's shared User, built on first use; null while the stand-in cannot build one.
        /// </summary>
        public User GetUser(World world)
        {
            if (_user == null && UserFactory != null)
                _user = UserFactory(this, world);
            return _user;
        }

        /// <summary>
        /// Keeps the state that the User holds after a change.
        /// </summary>
        public void Save()
        {
            if (_user == null)
                return;
            Info = _user.ToInfo();
            Planet.UserName = _user.Name;
            Planet.AvatarUrl = _user.AvatarUrl;
            Planet.DynamicTimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// The user holds the rights that the world's data grants to its name (none when it names
        /// no rights for it), and is merged when the world's data names it among the merged users.
        /// </summary>
        public void ApplyRights(World world)
        {
            world.Data.Rights.TryGetValue(Name ?? string.Empty, out var rights);
            Info.SystemModule.IsMerged = world.Data.Merged.Contains(Name);
            var user = GetUser(world);
            if (user != null)
            {
                user.Rights = rights;
                user.IsMerged = Info.SystemModule.IsMerged;
                Save();
            }
            else
            {
                Info.GameStatsModule.Rights = (int)rights;
            }
        }

        /// <summary>
        /// The user starts over on its home planet: a new start planet from GameParams, as for a
        /// new account.
        /// </summary>
        public void ResetPlanet(World world)
        {
            Info.PlanetsModule.Planet = UserPlanet.CreateDefaultPlanetInfo(Planet.Id, world.Data.StartResources);
            _user = null;
            Planet.ShieldType = PlanetShieldType.None;
            Planet.DynamicTimeStamp = DateTime.UtcNow;
        }

        /// <summary>
        /// The user leaves the world: its profile registers as a new user on its next login.
        /// </summary>
        public void Remove(World world)
        {
            world.Accounts.Remove(ProfileId);
            world.Planets.Remove(Planet.Id);
        }

        /// <summary>
        /// The user's base moves to another planet of the galaxy (a teleport); the one it leaves
        /// is free again.
        /// </summary>
        public void MoveTo(World world, PlanetId target)
        {
            var info = Planet.ToPlanetDynamicInfo();
            info.PlanetId = target;
            info.TimeStamp = DateTime.UtcNow;
            var planet = new GalaxyPlanet(target);
            planet.SetDynamicInfo(info);
            world.Planets.Remove(Planet.Id);
            world.Planets[target] = planet;
            Planet = planet;
        }

        /// <summary>
        /// What the client needs to start its session with this user.
        /// </summary>
        public StartSessionData StartSessionData(World world)
        {
            var radar = new RadarInfo
            {
                RangeByLevel = world.Data.RadarRangeByLevel.OrderBy(pair => pair.Key).Select(pair => new IntKvp(pair.Key, pair.Value)).ToArray()
            };
            var ownPlanets = new[]
            {
                new GalaxyEntityLoadInfo { Id = Planet.Id, Info = Planet.ToPlanetDynamicInfo() }
            };
            var user = GetUser(world);
            var quests = new UserQuestsModuleInfo
            {
                CompletedQuests = user != null ? user.Quests.CompletedQuests.ToList() : new List<CompletedQuest>(),
                UserQuests = user != null ? user.Quests.UserQuests.Select(q => q.ToInfo()).ToList() : new List<UserQuestInfo>(),
            };

            return new StartSessionData(
                Info,
                DateTime.UtcNow,
                radar,
                ownPlanets,
                quests,
                new CorporationData(),
                new List<UserPromoFullInfo>(),
                new FlightPublicInfo[0],
                LastReportNumber,
                Guid.NewGuid().ToString("N"));
        }
    }
}
