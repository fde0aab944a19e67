// Stand-in for the game's servers: the game server's TCP side. Sockets are accepted on 127.0.0.1
// at the port of the settings' game server and handed to the shared part's Comfort
// ServerDispatcher (the same handshake and packets as the client's TcpClientPeer); each connection
// it opens gets a GameSession (GameSession.cs).
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Comfort.Dispatching;
using Comfort.Net;

namespace StandInServer
{
    public sealed partial class Host
    {
        private GameServer _gameServer;

        partial void StartGame()
        {
            var entry = _settings.GameServer;
            if (entry == null || !Log.IsLoopback(entry.HostName) || entry.PortNumber == 0)
            {
                Log.Write("main", "no game server on 127.0.0.1 in the settings");
                return;
            }
            _gameServer = new GameServer(entry.PortNumber);
            Log.Write("main", "game server on 127.0.0.1:" + entry.PortNumber);
        }

        partial void StopGame()
        {
            _gameServer?.Dispose();
        }
    }

    public sealed class GameServer : IDisposable
    {
        private readonly ThreadScheduler _scheduler = new ThreadScheduler();
        private readonly ServerDispatcher _dispatcher;
        private readonly TcpListener _listener;
        private readonly Timer _ticker;

        public GameServer(int port)
        {
            // Once a second every open session catches its world up (timelines that run out).
            _ticker = new Timer(_ => _scheduler.ScheduleExecution(() => Tick?.Invoke()), null, 1000, 1000);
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

        /// <summary>
        /// Runs once a second on the game server's thread.
        /// </summary>
        public event Action Tick;

        /// <summary>
        /// Puts a session on a connection; set by the host once the world is there.
        /// </summary>
        public Action<IConnection> SessionFactory { get; set; }

        private void OnConnection(IConnection connection)
        {
            var factory = SessionFactory;
            if (factory == null)
            {
                Log.Write("game", "connection " + connection.Id + " of profile " + connection.ProfileId + " closed: no game sessions in this build");
                connection.Close(ErrorCode.ClosedByServer);
                return;
            }
            factory(connection);
        }

        public void Dispose()
        {
            _ticker.Dispose();
            _listener.Stop();
            _scheduler.Dispose();
        }
    }
}
