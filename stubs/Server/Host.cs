// Stand-in for the game's servers: starts and stops its parts on the addresses of the settings file.
using System;
using System.IO;

namespace StandInServer
{
    public sealed class Host : IDisposable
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

            _http = new HttpFront(_settings, _cdn);
            _http.Start();
            foreach (var prefix in _http.Prefixes)
                Log.Write("main", "HTTP on " + prefix);
        }

        public void Dispose()
        {
            _http?.Dispose();
        }
    }
}
