/*
 * Builds the game-client protocol contract by passing InternalProtocolType.GameClient and
 * ClientToFrontendProtocol, its only listed type, to the base constructor.
 */
using SA.Network.Common;
using SA.Network.Serialization;
using SA.Shared.Protocol;
using System;

namespace SA.Messenger.Client
{
    public sealed class GameClientProtocolContract : ProtocolContract
    {
        public GameClientProtocolContract() : base(InternalProtocolType.GameClient, new Type[] { typeof(ClientToFrontendProtocol) })
        {
        }
    }
}
