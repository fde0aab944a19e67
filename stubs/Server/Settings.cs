// Stand-in for the game's servers: reads the client's own settings file
// (UI/Resources/EmbeddedSettings/ApplicationSettings.*) for the addresses to listen on, so the
// client and the stand-in always agree. Only the members that name servers are read here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandInServer
{
    public sealed class ServerEntry
    {
        public string Name;
        public string Type;
        public string Scheme;
        public string Host;
        public string Port;
        public string File;

        /// <summary>
        /// The host without the scheme, port and path that the entry may carry in it ("127.0.0.1:7080",
        /// "http://127.0.0.1:7080/log").
        /// </summary>
        public string HostName => Host != null && Host.Contains("://") && Uri.TryCreate(Host, UriKind.Absolute, out var url) ? url.Host
            : Host != null && Host.Contains(':') ? Host.Substring(0, Host.IndexOf(':')) : Host;

        public int PortNumber => int.TryParse(Port, out var port) ? port
            : Host != null && Host.Contains(':') && int.TryParse(Host.Substring(Host.IndexOf(':') + 1), out port) ? port : 0;
    }

    public sealed class Settings
    {
        public const string SettingsPath = "UI/Resources/EmbeddedSettings/ApplicationSettings";

        public ServerEntry ReleaseServer;
        public List<ServerEntry> PreReleaseServers = new List<ServerEntry>();
        public List<ServerEntry> Servers = new List<ServerEntry>();
        public ServerEntry ReleaseStatusServer;
        public ServerEntry ReleaseLogServer;
        public string CdnUrl;
        public string StatUrl;
        public string ManifestUrl;
        public string SharedLogicVersion;

        /// <summary>
        /// The file the client reads through Resources.Load (any of the text extensions it tries).
        /// </summary>
        public static string FindFile(string root)
        {
            foreach (var ext in new[] { ".json", ".txt", ".bytes", "" })
            {
                var path = Path.Combine(root, SettingsPath + ext);
                if (File.Exists(path))
                    return path;
            }
            return null;
        }

        /// <summary>
        /// The client's settings file, or the one given.
        /// </summary>
        public static Settings Load(string root, string file = null)
        {
            var path = file ?? FindFile(root);
            if (path == null)
                throw new Exception("No settings file at " + Path.Combine(root, SettingsPath) + ".*");
            return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(path));
        }

        /// <summary>
        /// The game server: the release server, else the first listed server of type Game.
        /// </summary>
        public ServerEntry GameServer => ReleaseServer ?? AllServers.FirstOrDefault(s => s.Type == "Game");

        public ServerEntry MessengerServer => AllServers.FirstOrDefault(s => s.Type == "MessengerFrontend");

        private IEnumerable<ServerEntry> AllServers =>
            (Servers ?? new List<ServerEntry>()).Concat(PreReleaseServers ?? new List<ServerEntry>()).Where(s => s != null);

        /// <summary>
        /// Every HTTP address the client is told about: status, log, manifest, CDN and statistics.
        /// </summary>
        public IEnumerable<Uri> HttpAddresses
        {
            get
            {
                foreach (var entry in new[] { ReleaseStatusServer, ReleaseLogServer })
                {
                    if (entry != null && entry.HostName != null && entry.PortNumber != 0
                        && Uri.TryCreate((entry.Scheme ?? "http") + "://" + entry.HostName + ":" + entry.PortNumber + "/", UriKind.Absolute, out var uri))
                        yield return uri;
                }
                foreach (var url in new[] { ManifestUrl, CdnUrl, StatUrl })
                {
                    if (!string.IsNullOrEmpty(url) && Uri.TryCreate(url, UriKind.Absolute, out var address))
                        yield return address;
                }
            }
        }
    }
}
