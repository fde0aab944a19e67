/*
 * Holds the client's shared logic and game protocol version strings, which can be set only through
 * the two-argument constructor because the setters are private; it carries no MessagePack
 * attributes.
 */
using MessagePack;

namespace SA.Shared.Logic.Transferable
{
    public class VerificationData
    {
        public VerificationData()
        {
        }

        public VerificationData(string clientSharedLogicVersion, string clientGameProtocolVersion)
        {
            ClientSharedLogicVersion = clientSharedLogicVersion;
            ClientGameProtocolVersion = clientGameProtocolVersion;
        }

        public string ClientSharedLogicVersion { get; private set; }

        public string ClientGameProtocolVersion { get; private set; }
    }
}
