// Stand-in for the game's servers: the game server's TCP side. Sockets are accepted on 127.0.0.1
// at the port of the settings' game server and handed to the shared part's Comfort
// ServerDispatcher (the same handshake and packets as the client's TcpClientPeer); each connection
// it opens gets a GameSession with a communicator over the registry that the client builds too.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Comfort.Communication;
using Comfort.Dispatching;
using Comfort.Net;

namespace StandInServer
{
    public sealed partial class Host
    {
        private World _world;
        private GameServer _gameServer;

        partial void StartGame()
        {
            SA.Shared.SharedProtocol.Init();
            _world = new World(_root);
            AddMapBundle();

            var entry = _settings.GameServer;
            if (entry == null || !Log.IsLoopback(entry.HostName) || entry.PortNumber == 0)
            {
                Log.Write("main", "no game server on 127.0.0.1 in the settings");
                return;
            }
            _gameServer = new GameServer(_world, entry.PortNumber);
            Log.Write("main", "game server on 127.0.0.1:" + entry.PortNumber);
        }

        /// <summary>
        /// The map bundle from the world's map (MapBundle.cs).
        /// </summary>
        partial void AddMapBundle();

        partial void StopGame()
        {
            _gameServer?.Dispose();
        }
    }

    public sealed class GameServer : IDisposable
    {
        private readonly World _world;
        private readonly ThreadScheduler _scheduler = new ThreadScheduler();
        private readonly ServerDispatcher _dispatcher;
        private readonly TcpListener _listener;
        private readonly ITypesRegistry _registry;

        public GameServer(World world, int port)
        {
            _world = world;
            // Built from the same protocol types of the shared assembly as the client's registry.
            _registry = TypesRegistryFactory.CreateRegistry<RemoteProcedureAttribute>();
            _dispatcher = new ServerDispatcher(_scheduler, OnConnection, null);
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "game-accept" }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var socket = _listener.AcceptSocket();
                    socket.NoDelay = true;
                    _dispatcher.Accept(socket);
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void OnConnection(IConnection connection)
        {
            new GameSession(_world, connection, _registry);
        }

        public void Dispose()
        {
            _listener.Stop();
            _scheduler.Dispose();
        }
    }
}
