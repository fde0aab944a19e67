namespace Comfort.Communication.Core
{
    /// <summary>
    /// What a communicator tells its peer first: its edition and the checksums of its registry.
    /// </summary>
    public sealed class CommunicatorDefinition
    {
        public string Edition;
        public int ProtocolCrc;
        public int ProtocolCheckSum;
    }
}
