/*
 * Holds a rally's state as plain settable properties: leader, rally id, spot limit, deploy
 * timeline, member flights, countdown, travel time, deployed flag and target planet. It has no
 * logic of its own.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    using System;
    using System.Collections.Generic;
    using Storable.UserLogic;
    using World.GalaxyLogic;

    public sealed class RallyInfo
    {
        public int LeaderId { get; set; }
        public Guid RallyId { get; set; }
        public int MaxSpots { get; set; }
        public GlobalTimelineProcessInfo DeployTimeline { get; set; }
        /// <summary>
        /// Null until assigned, because nothing here creates a list.
        /// </summary>
        public IList<RallyFlightInfo> Members { get; set; }
        public TimeSpan DeployCountdown { get; set; }
        public TimeSpan ToTargetDuration { get; set; }
        public bool IsDeployed { get; set; }
        public PlanetId TargetId { get; set; }
    }
}
