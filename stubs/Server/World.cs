// Stand-in for the game's servers: the one game world it keeps in memory. Game parameters come
// from the same files the client loads (UI/Resources, listed by EmbeddedSettings/ParamsManifest)
// through the shared params loader; the galaxy and the stand-in's own settings come from
// stubs/Server/Data/World.json. Users live only as long as the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using SA.ParamsManager;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using SA.Shared.Logic.Transferable.MapLogic;

namespace StandInServer
{
    public sealed partial class Host
    {
        private World _world;

        partial void LoadWorld()
        {
            _world = new World(_root);
            AddMapBundle();
        }

        /// <summary>
        /// The map bundle from the world's map (MapBundle.cs).
        /// </summary>
        partial void AddMapBundle();
    }

    /// <summary>
    /// The plain form of World.json: positions are "x;y" as the shared MapParseUtils reads them.
    /// </summary>
    public sealed class WorldData
    {
        public string Realm;
        public string MapType;
        public StaticMapSettings MapSettings;
        public string GalaxyCenter;
        public float GalaxyRadius;
        public Dictionary<int, int> RadarRangeByLevel = new Dictionary<int, int>();
        public Resources StartResources;
        public List<SolarData> Solars = new List<SolarData>();

        /// <summary>
        /// The rights (UserRights) that the stand-in grants to the user of each name.
        /// </summary>
        public Dictionary<string, UserRights> Rights = new Dictionary<string, UserRights>();

        /// <summary>
        /// The NPC stations of the map (the shared NpcStation): a position inside a solar that is
        /// no planet's, the solar, level, faction and power.
        /// </summary>
        public List<NpcData> Npcs = new List<NpcData>();

        public sealed class NpcData
        {
            public string Id;
            public string Solar;
            public int Level;
            public NpcFaction Faction;
            public long Power;
        }

        /// <summary>
        /// The names of the users who came with a server merged into this one (User.IsMerged).
        /// </summary>
        public List<string> Merged = new List<string>();

        public sealed class SolarData
        {
            public string Id;
            public float Radius;
            public List<string> Planets = new List<string>();
        }
    }

    /// <summary>
    /// The static map of the shared logic, filled from World.json.
    /// </summary>
    public sealed class ServerMap : Map
    {
        public ServerMap(WorldData data)
        {
            Instance = this;
            Settings = data.MapSettings;
            BaseInit();
            CreateEmptyChunks();
            foreach (var solar in data.Solars)
            {
                var planets = solar.Planets.Select(MapParseUtils.GetPlanetIdFromString).ToArray();
                AddSolarInfo(new SolarInfo(MapParseUtils.GetPlanetIdFromString(solar.Id), planets, solar.Radius));
                foreach (var planet in planets)
                    SetStaticPlanetInfo(new PlanetInfoStatic(planet));
            }
            var center = MapParseUtils.GetPositionFromString(data.GalaxyCenter);
            SetGalaxyCenterAndRadius(center, data.GalaxyRadius);
        }

        public IEnumerable<PlanetId> PlanetIds => Solars.SolarInfosList.SelectMany(solar => solar.Planets);

        /// <summary>
        /// Equal maps give equal hashes; the client keeps its downloaded map while the hash holds.
        /// </summary>
        public int Hash => Solars.GetHashCode() & 0x7FFFFFFF;
    }

    /// <summary>
    /// Reads params files by their Resources path, as the client's loader does.
    /// </summary>
    public sealed class ServerParamsContext : BaseParamsLoaderContext
    {
        private readonly string _resources;

        public ServerParamsContext(string resources)
        {
            _resources = resources;
        }

        public static string Find(string resources, string path)
        {
            foreach (var ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                var file = Path.Combine(resources, path + ext);
                if (File.Exists(file))
                    return file;
            }
            return null;
        }

        public override void Log(string message)
        {
            StandInServer.Log.Write("params", message);
        }

        public override bool Has(string path)
        {
            return Find(_resources, path) != null;
        }

        public override string Load(string path)
        {
            var file = Find(_resources, path);
            if (file == null)
                throw new FileNotFoundException("No params file " + path + " under " + _resources);
            return File.ReadAllText(file);
        }
    }

    public sealed class ServerParamsLoader : BaseParamsLoader
    {
        public const string ManifestPath = "EmbeddedSettings/ParamsManifest";

        public ServerParamsLoader(ServerParamsContext context) : base(context)
        {
            Manifest = JsonConvert.DeserializeObject<ParamsManifest>(context.Load(ManifestPath),
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto });
        }

        /// <summary>
        /// Loads every file of the manifest; each params class makes itself the Instance.
        /// </summary>
        public void LoadAll()
        {
            foreach (var file in Manifest.ParamsFiles)
            {
                var result = GetLoader(file).LoadAndInit(file);
                StandInServer.Log.Write("params", "loaded " + file.ClassID + " (" + file.Path + ") version " + result.Timestamp);
            }
        }
    }

    public sealed class World
    {
        public World(string root)
        {
            var resources = Path.Combine(root, "UI", "Resources");
            new ServerParamsLoader(new ServerParamsContext(resources)).LoadAll();
            // As the client does once its params are in (LoginTaskActualizeParams, LoginTaskInitParams).
            SA.Shared.Logic.Parameters.GameParameters.GameParams.Helper.GetListOfSubsequents(true);
            SA.Shared.Logic.Parameters.FormulaParams.Instance.Init();

            Data = JsonConvert.DeserializeObject<WorldData>(File.ReadAllText(Path.Combine(root, "stubs", "Server", "Data", "World.json")));
            Map = new ServerMap(Data);
            Npcs = Data.Npcs.Select(npc =>
            {
                var id = MapParseUtils.GetPlanetIdFromString(npc.Id);
                return new NpcInfo
                {
                    PlanetId = id, SolarId = MapParseUtils.GetPlanetIdFromString(npc.Solar), Level = npc.Level, Faction = npc.Faction,
                    NpcType = NpcType.Global, Score = npc.Power, NpcId = new Guid(id.X, id.Y, 0, new byte[8]),
                };
            }).ToList();
        }

        /// <summary>
        /// The NPC stations, as the map's quads carry them.
        /// </summary>
        public List<NpcInfo> Npcs { get; }

        public WorldData Data { get; }

        public ServerMap Map { get; }

        /// <summary>
        /// Accounts by the profile id the client connects with.
        /// </summary>
        public Dictionary<string, Account> Accounts { get; } = new Dictionary<string, Account>();

        /// <summary>
        /// The colonized planets of the galaxy, by id.
        /// </summary>
        public Dictionary<PlanetId, GalaxyPlanet> Planets { get; } = new Dictionary<PlanetId, GalaxyPlanet>();

        /// <summary>
        /// Flights that have reached their target, waiting to be resolved (GameSessionFlights.cs).
        /// </summary>
        public List<SA.Shared.Logic.Modules.UserLogic.Flights.Flight> ArrivedFlights { get; } = new List<SA.Shared.Logic.Modules.UserLogic.Flights.Flight>();

        private readonly Dictionary<int, List<SA.Shared.Logic.Storable.Reports.Report>> _reports = new Dictionary<int, List<SA.Shared.Logic.Storable.Reports.Report>>();

        /// <summary>
        /// The flight reports of a user, oldest first, for its offline reports.
        /// </summary>
        public List<SA.Shared.Logic.Storable.Reports.Report> ReportsOf(int userId)
        {
            if (!_reports.TryGetValue(userId, out var reports))
                _reports[userId] = reports = new List<SA.Shared.Logic.Storable.Reports.Report>();
            return reports;
        }

        private int _lastUserId;

        public int NextUserId()
        {
            return ++_lastUserId;
        }

        /// <summary>
        /// The first planet of the map that nobody holds, in the order World.json lists them.
        /// </summary>
        public PlanetId? FreePlanet()
        {
            foreach (var id in Map.PlanetIds)
            {
                if (!Planets.ContainsKey(id))
                    return id;
            }
            return null;
        }
    }
}
