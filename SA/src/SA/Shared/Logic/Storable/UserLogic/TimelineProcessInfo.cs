/*
 * Timeline process record with an int Id. It extends the inherited keys 0–4 with a second stop
 * time at key 5 and a speed-up type at key 6.
 */
#region

using System;
using MessagePack;
using SA.Shared.Logic.Parameters;
using GameParameters = SA.Shared.Logic.Parameters.GameParameters;

#endregion

namespace SA.Shared.Logic.Storable.UserLogic
{
    [MessagePackObject]
    public sealed class TimelineProcessInfo : TimelineProcessInfo<int>
    {
        public TimelineProcessInfo()
        {
        }

        [Key(5)]
        public DateTime OriginalStopTime { set; get; }

        [Key(6)]
        public GameParameters.SpeedUpParams.Sufs SpeedUpType { get; set; }
    }
}
