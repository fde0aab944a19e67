namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// Network timeouts from the application settings. The fake lag values let a build simulate a
    /// slow line.
    /// </summary>
    public class TimeoutsConfig
    {
        /// <summary>
        /// How long a client waits for the server's answer to its connect or reconnect request
        /// before it drops the socket.
        /// </summary>
        public float HandshakeTimeoutS = 10f;
        public bool EnableFakeLag;
        public float FakeLagMinS;
        public float FakeLagMaxS;
    }
}
