using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Comfort.Communication;
using Comfort.Net;
using ConnectionManager.Persistent.Common;
using Newtonsoft.Json.Linq;
using Tests.Network;
using Xunit;

namespace Tests.Server
{
    /// <summary>
    /// Runs the server stand-in (stubs/Server) on free loopback ports, as stubs/start.sh does.
    /// </summary>
    public sealed class ServerProcess : IDisposable
    {
        private readonly Process _process;
        private readonly string _directory;

        public ServerProcess()
        {
            var root = FindRoot();
            _directory = Path.Combine(Path.GetTempPath(), "server-stand-in-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_directory);
            GamePort = FreePort();
            MessengerPort = FreePort();
            HttpPort = FreePort();
            var settings = new JObject
            {
                ["ReleaseServer"] = Entry("Game", GamePort),
                ["Servers"] = new JArray(Entry("MessengerFrontend", MessengerPort)),
                ["ReleaseStatusServer"] = Entry(null, HttpPort, "status"),
                ["ReleaseLogServer"] = Entry(null, HttpPort),
                ["CdnUrl"] = "http://127.0.0.1:" + HttpPort + "/cdn/",
                ["ManifestUrl"] = "http://127.0.0.1:" + HttpPort + "/manifest",
            };
            var settingsFile = Path.Combine(_directory, "ApplicationSettings.json");
            File.WriteAllText(settingsFile, settings.ToString());
            var ready = Path.Combine(_directory, "ready");

            var start = new ProcessStartInfo("dotnet")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = root,
            };
            foreach (var arg in new[] { "run", "--project", Path.Combine(root, "stubs", "Server", "Server.csproj"), "--",
                         "--root", root, "--settings", settingsFile, "--ready", ready })
                start.ArgumentList.Add(arg);
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => Output.Add(e.Data);
            _process.ErrorDataReceived += (sender, e) => Output.Add(e.Data);
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            var deadline = DateTime.UtcNow.AddMinutes(3);
            while (!File.Exists(ready) && !_process.HasExited && DateTime.UtcNow < deadline)
                Thread.Sleep(200);
            if (!File.Exists(ready))
                throw new Exception("The server stand-in did not come up:\n" + string.Join("\n", Output));
        }

        public int GamePort { get; }
        public int MessengerPort { get; }
        public int HttpPort { get; }
        public BlockingCollection<string> Output { get; } = new BlockingCollection<string>();

        private static JObject Entry(string type, int port, string file = null)
        {
            var entry = new JObject { ["Name"] = type ?? "Http", ["Scheme"] = type == null ? "http" : "tcp", ["Host"] = "127.0.0.1", ["Port"] = port.ToString() };
            if (type != null)
                entry["Type"] = type;
            if (file != null)
                entry["File"] = file;
            return entry;
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRoot()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "stubs", "Server", "Server.csproj")))
                    return dir.FullName;
            }
            throw new Exception("Project root not found above " + AppContext.BaseDirectory);
        }

        public void Dispose()
        {
            try
            {
                if (!_process.HasExited)
                    _process.Kill(true);
                _process.WaitForExit(10000);
            }
            catch (InvalidOperationException)
            {
            }
            try
            {
                Directory.Delete(_directory, true);
            }
            catch (IOException)
            {
            }
        }
    }

    public sealed class ServerStandInTests : IClassFixture<ServerProcess>
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);
        private readonly ServerProcess _server;

        public ServerStandInTests(ServerProcess server)
        {
            _server = server;
        }

        [Fact]
        public void GameServerValidatesTheProtocolAndAnswersAnRpc()
        {
            using (var scheduler = new TestScheduler())
            {
                var communicator = CommunicatorFactory.Create(TypesRegistryFactory.CreateRegistry<RemoteProcedureAttribute>());
                var errors = new BlockingCollection<Exception>();
                communicator.OnError += errors.Add;
                var closed = new BlockingCollection<ErrorCode>();
                var opened = new ManualResetEventSlim();
                var client = TcpClientFactory.CreateClient(scheduler, connection =>
                {
                    opened.Set();
                    connection.ClosedEvent += args => closed.Add(args.ErrorCode);
                    communicator.Connection = connection;
                }, true, new TimeoutsConfig());
                try
                {
                    client.Connect("127.0.0.1:" + _server.GamePort, "profile-2", "test");
                    Assert.True(opened.Wait(Wait), "no connection after the handshake");

                    // The server's Register of its handlers comes after its Validate of ours; a
                    // protocol mismatch would close the connection with WrongVersion instead.
                    var answers = new BlockingCollection<byte[]>();
                    var deadline = DateTime.UtcNow + Wait;
                    var asked = false;
                    while (!asked && DateTime.UtcNow < deadline && closed.Count == 0)
                    {
                        var done = new ManualResetEventSlim();
                        scheduler.ScheduleExecution(() =>
                        {
                            var getServerTime = communicator.Connection != null ? communicator.Get<SA.Shared.Protocol.Protocol.GetServerTime>() : null;
                            if (getServerTime != null)
                            {
                                getServerTime(answers.Add);
                                asked = true;
                            }
                            done.Set();
                        });
                        done.Wait(Wait);
                        if (!asked)
                            Thread.Sleep(100);
                    }
                    Assert.True(asked, "the server registered no GetServerTime; closed: " + string.Join(",", closed));

                    Assert.True(answers.TryTake(out var answer, Wait), "no answer");
                    var serverTime = MessagePack.LZ4MessagePackSerializer.Deserialize<DateTime>(answer, MessagePack.Resolvers.BuiltinResolver.Instance);
                    Assert.True(Math.Abs((DateTime.UtcNow - serverTime).TotalMinutes) < 1, "server time " + serverTime);
                    Assert.Empty(closed);
                }
                finally
                {
                    client.Destroy();
                }
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task HttpAnswersStatusOnlineCheckAndManifest()
        {
            using (var http = new HttpClient { Timeout = Wait })
            {
                var address = "http://127.0.0.1:" + _server.HttpPort;
                // A found status file would mean maintenance to the client.
                Assert.Equal(HttpStatusCode.NotFound, (await http.GetAsync(address + "/status")).StatusCode);
                Assert.Equal(HttpStatusCode.OK, (await http.GetAsync(address + "/")).StatusCode);
                var manifest = await http.GetAsync(address + "/manifest");
                Assert.Equal(HttpStatusCode.OK, manifest.StatusCode);
                Assert.IsType<JArray>(JToken.Parse(await manifest.Content.ReadAsStringAsync()));
            }
        }
    }
}
