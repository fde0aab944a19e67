// Stand-in for the game's servers: one client's session on the game server. Its handlers are the
// Protocol delegates of the shared part, put up on the client's Comfort connection. This part
// needs only the Comfort RPC stack; the handlers that answer from the world and the shared logic
// are in GameSessionWorld.cs.
using System;
using Comfort.Communication;
using Comfort.Net;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Protocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        partial void OpenSessions()
        {
            if (_gameServer == null)
                return;
            // Built from the same protocol types of the shared assembly as the client's registry.
            var registry = TypesRegistryFactory.CreateRegistry<RemoteProcedureAttribute>();
            var server = _gameServer;
            server.SessionFactory = connection =>
            {
                var session = new GameSession(this, connection, registry);
                server.Tick += session.OnTick;
                connection.ClosedEvent += args => server.Tick -= session.OnTick;
            };
        }
    }

    public sealed partial class GameSession
    {
        private readonly Host _host;
        private readonly IConnection _connection;
        private readonly ICommunicator _communicator;

        public GameSession(Host host, IConnection connection, ITypesRegistry registry)
        {
            _host = host;
            _connection = connection;
            _communicator = CommunicatorFactory.Create(registry);
            _communicator.OnError += e => Log.Write("game", "connection " + connection.Id + ": " + e.Message);

            // The handlers go up before the connection is set, so that the first Register that
            // the client gets names all of them.
            _communicator.Add(new Protocol.GetServerTime(GetServerTime));
            _communicator.Add(new Protocol.EmptyPing(EmptyPing));
            AddWorldHandlers();

            connection.ClosedEvent += args =>
            {
                Log.Write("game", "connection " + connection.Id + " closed (" + args.ErrorCode + ")");
                OnClosed();
            };
            // The Comfort server keeps a connection whose socket went (Losted) for its client to
            // resume until someone closes it; the stand-in closes it at once, so that a client that
            // quits ends its session (a client that is still there connects anew).
            connection.LostedEvent += args => connection.Close(args.ErrorCode);
            _communicator.Connection = connection;
            Log.Write("game", "connection " + connection.Id + " opened for profile " + connection.ProfileId);
        }

        /// <summary>
        /// The handlers that answer from the world (GameSessionWorld.cs).
        /// </summary>
        partial void AddWorldHandlers();

        partial void OnClosed();

        /// <summary>
        /// Once a second on the game server's thread.
        /// </summary>
        public void OnTick()
        {
            TickWorld();
        }

        partial void TickWorld();

        private void GetServerTime(Action<byte[]> callback)
        {
            callback(DateTime.UtcNow.MessagePackSerialize());
        }

        private void EmptyPing(Action<byte[]> callback)
        {
            callback(VoidResult.CreateSuccess().MessagePackSerialize());
        }
    }
}
