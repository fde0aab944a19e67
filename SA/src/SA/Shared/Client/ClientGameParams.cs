using System.Collections.Generic;
using SA.Shared.Logic.Parameters;

namespace SA.Shared.Client
{
    /// <summary>
    /// Client-only parameters (map camera and input, map entity limits, logging, rank bands, the
    /// technology tree layout), loaded from their own params file like GameParams. Each constructed
    /// instance becomes the static Instance.
    /// </summary>
    public class ClientGameParams : BaseParams
    {
        public ClientGameParams()
        {
            Instance = this;
        }

        public static ClientGameParams Instance { get; private set; }

        public bool LogsWarnsErrsOnly { get; set; }
        public bool LogsToStandardOutput { get; set; }
        public bool LogsToFile { get; set; }

        public float BattlePlayerPopupDelaysS { get; set; }

        public int MapEntitiesToGet { get; set; }
        public int MapEntitiesToShow { get; set; }
        public int FlightsLimitOnAverageZoom { get; set; }

        public int HologramsCountToShow { get; set; }
        public float HologramShowDelayMinS { get; set; }
        public float HologramShowDelayMaxS { get; set; }
        public float HologramShowTimeMinS { get; set; }
        public float HologramShowTimeMaxS { get; set; }

        /// <summary>
        /// Camera distance for each zoom step of the galaxy map.
        /// </summary>
        public float[] TilesVerticalFit { get; set; }
        public float DragSensivity { get; set; }
        public float DragFriction { get; set; }
        public int DragSpeedQueueSize { get; set; }
        public float MaxDragInertialVelocity { get; set; }
        public float MaxPinchInertialVelocity { get; set; }
        public float WinEditorPinchCoef { get; set; }
        public float MacEditorPinchCoef { get; set; }

        public List<UserScoreRangInfo> UserScoreRangsList { get; set; }

        public TechNode[] TechNodes { get; set; }

        /// <summary>
        /// Power band of one rank colour; both bounds are exclusive.
        /// </summary>
        public class UserScoreRangInfo
        {
            public long MinValue { get; set; }
            public long MaxValue { get; set; }
            public UserScoreRangs Rangs { get; set; }
        }
    }
}
