using MessagePack;
using SA.Shared.Logic.Transferable.MapLogic;

namespace SA.Shared.Logic.Transferable
{
    /// <summary>
    /// Serializable verification outcome: a params update flag, a result flag with a message,
    /// optional start session data and map status, plus realm and map type strings, at keys 0 to 6.
    /// </summary>
    [MessagePackObject]
    public sealed class VerificationResult
    {
        public VerificationResult()
        {
        }

        [Key(0)]
        public bool UpdateParams { get; set; }

        [Key(1)]
        public bool Result { get; set; }

        [Key(2)]
        public string Message { get; set; }

        /// <summary>
        /// Nested objects may be left null and are then written as nil, so readers must handle
        /// their absence.
        /// </summary>
        [Key(3)]
        public StartSessionData StartData { get; set; }

        [Key(4)]
        public StaticMapStatus MapStatus { get; set; }

        [Key(5)]
        public string Realm { get; set; }

        [Key(6)]
        public string MapType { get; set; }
    }
}
