/*
 * Represents a battle at one planet as a fixed 12-second window that starts at the given time. The
 * battle's map position is generated from the planet id alone.
 */
namespace Client.Wrappers.Battles
{
    using System;

    using SA.Common.SharedProviders;
    using SA.Shared.Logic.Modules.World.GalaxyLogic;
    using SA.Shared.Logic.Modules.World.MapLogic;

    using UnityEngine;

    public class BattleEntity
    {
        public BattleEntity(PlanetId id, DateTime startTime)
        {
            this.Id = id;
            this.StartTime = startTime;
            // Every battle lasts exactly 12 seconds after its start time.
            this.EndTime = this.StartTime.AddSeconds(12.0);
            this.Position = EntityInfoStaticResolver.GeneratePosition(this.Id).ToVec2();
        }

        public PlanetId Id { get; private set; }

        public DateTime StartTime { get; private set; }

        public DateTime EndTime { get; private set; }

        public Vector2 Position { get; private set; }

        /// <summary>
        /// Progress is elapsed time divided by 12 seconds, so 3 s after start it is 0.25. It is not
        /// clamped: before the start it is negative, and after the end it exceeds 1.
        /// </summary>
        public double Progress
        {
            get
            {
                double start = (SharedTime.Instance.Now - this.StartTime).TotalSeconds;
                double end = (this.EndTime - this.StartTime).TotalSeconds;
                return start / end;
            }
        }

        /// <summary>
        /// The battle counts as finished from EndTime onward, inclusive.
        /// </summary>
        public bool IsFinished()
        {
            return SharedTime.Instance.Now >= this.EndTime;
        }
    }
}
