namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// Settings of the network dispatching: an optional fake lag (a random delay between the two
    /// bounds, in seconds) for testing slow connections.
    /// </summary>
    public class SchedulerSettings
    {
        public SchedulerSettings(bool enableFakeLag, float fakeLagMinS, float fakeLagMaxS)
        {
            EnableFakeLag = enableFakeLag;
            FakeLagMinS = fakeLagMinS;
            FakeLagMaxS = fakeLagMaxS;
        }

        public bool EnableFakeLag { get; private set; }

        public float FakeLagMinS { get; private set; }

        public float FakeLagMaxS { get; private set; }
    }
}
