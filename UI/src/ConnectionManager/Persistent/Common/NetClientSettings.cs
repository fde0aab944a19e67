namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// What a net client is built with: the transport timeouts, the network tolerances, how often
    /// it tries to connect and reconnect, the client version it announces, and the response
    /// timeout used when nothing else is set.
    /// </summary>
    public class NetClientSettings
    {
        public NetClientSettings(TimeoutsConfig timeouts, NetworkConfig network, int reconnectAttemptsInGame,
            int connectAttemptsOnLogin, string sharedLogicVersion, float defaultResponseTimeoutS)
        {
            Timeouts = timeouts;
            Network = network;
            ReconnectAttemptsInGame = reconnectAttemptsInGame;
            ConnectAttemptsOnLogin = connectAttemptsOnLogin;
            SharedLogicVersion = sharedLogicVersion;
            DefaultResponseTimeoutS = defaultResponseTimeoutS;
        }

        public TimeoutsConfig Timeouts { get; private set; }

        public NetworkConfig Network { get; private set; }

        public int ReconnectAttemptsInGame { get; private set; }

        public int ConnectAttemptsOnLogin { get; private set; }

        public string SharedLogicVersion { get; private set; }

        public float DefaultResponseTimeoutS { get; private set; }
    }
}
