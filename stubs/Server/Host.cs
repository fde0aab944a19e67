// Stand-in for the game's servers: starts and stops its parts on the addresses of the settings
// file. The game world, the game server and the messenger frontend are the partial parts in their
// own files; a part whose shared classes do not build yet is left out (stubs/Server/NotYet.props)
// and the rest still runs.
using System;
using System.IO;

namespace StandInServer
{
    public sealed partial class Host : IDisposable
    {
        private readonly string _root;
        private readonly Settings _settings;
        private readonly Cdn _cdn = new Cdn();
        private HttpFront _http;

        public Host(string root, string settingsFile = null)
        {
            _root = root;
            _settings = Settings.Load(root, settingsFile);
        }

        public void Start()
        {
            _cdn.AddFolders(Path.Combine(_root, "stubs", "Server", "Cdn"));
            InitShared();
            InitProtocol();
            LoadWorld();
            StartGame();
            OpenSessions();
            StartMessenger();

            _http = new HttpFront(_settings, _cdn);
            _http.Start();
            foreach (var prefix in _http.Prefixes)
                Log.Write("main", "HTTP on " + prefix);
        }

        /// <summary>
        /// The host services of the shared code: time, logs, JSON (SharedProviders.cs).
        /// </summary>
        partial void InitShared();

        /// <summary>
        /// The MessagePack resolvers of the shared protocol, as the client sets them (Protocol.cs).
        /// </summary>
        partial void InitProtocol();

        /// <summary>
        /// Loads the game world: params, galaxy, and the map bundle for the CDN (World.cs).
        /// </summary>
        partial void LoadWorld();

        /// <summary>
        /// Opens the game server's port: the Comfort transport (GameServer.cs).
        /// </summary>
        partial void StartGame();

        /// <summary>
        /// Puts the game sessions on the game server's connections (GameSession.cs); without
        /// them a connection is closed right after its handshake.
        /// </summary>
        partial void OpenSessions();

        partial void StopGame();

        /// <summary>
        /// Opens the messenger frontend's port.
        /// </summary>
        partial void StartMessenger();

        partial void StopMessenger();

        public void Dispose()
        {
            _http?.Dispose();
            StopMessenger();
            StopGame();
        }
    }
}
