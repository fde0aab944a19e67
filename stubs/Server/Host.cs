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

        public Host(string root)
        {
            _root = root;
            _settings = Settings.Load(root);
        }

        public void Start()
        {
            _cdn.AddFolders(Path.Combine(_root, "stubs", "Server", "Cdn"));
            StartGame();
            StartMessenger();

            _http = new HttpFront(_settings, _cdn);
            _http.Start();
            foreach (var prefix in _http.Prefixes)
                Log.Write("main", "HTTP on " + prefix);
        }

        /// <summary>
        /// Loads the world (adding the map bundle to the CDN) and opens the game server's port.
        /// </summary>
        partial void StartGame();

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
