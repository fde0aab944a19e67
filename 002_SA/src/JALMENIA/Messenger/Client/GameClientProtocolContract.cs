using JALMENIA.Network.Common;
using JALMENIA.Network.Serialization;
using JALMENIA.Shared.Protocol;
using System;

namespace JALMENIA.Messenger.Client
{
    public sealed class GameClientProtocolContract : ProtocolContract
    {
        /// <summary>
        /// Registers ClientToFrontendProtocol as the only message set for game-client connections.
        /// </summary>
        public GameClientProtocolContract() : base(InternalProtocolType.GameClient, new Type[] { typeof(ClientToFrontendProtocol) })
        {
        }
    }
}
