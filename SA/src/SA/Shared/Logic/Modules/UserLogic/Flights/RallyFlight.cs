/*
 * Drives a fleet's rally flight: outbound on a timeline, then the mission, then either a timed
 * return home or removal. A new flight registers itself with the user's flights on construction
 * and begins moving only when StartFlight is called. A flight loaded from RallyFlightInfo rebuilds
 * its timelines with the same completion callbacks, and ResumeTimelines must then hand them back
 * to the controller. The speed factor is persisted as a whole percentage in a byte and divided
 * back on load, so fractional percents are lost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.Timelines;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;

namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    public sealed partial class RallyFlight : RallyFlightBase, IFleetFlight
    {
        /// <summary>
        /// Name given to every timeline process this class starts or restores.
        /// </summary>
        private const string TimelineName = "RallyFlight";

        private readonly IRallyTimelineController _timelineController;
        private readonly float _speedFactor;

        /// <summary>
        /// Remains null until StartFlight succeeds or a saved flight is loaded; _toHomeTP also
        /// stays null until the return leg starts.
        /// </summary>
        private Timeline<Guid> _toTargetTP;
        private Timeline<Guid> _toHomeTP;

        public RallyFlight(User user, IRallyTimelineController timelineController, int id, FlightMissionType mission, PlanetId target,
            float speedFactor,
            Fleet fleet,
            Guid rallyId,
            List<IFleetUnit> takenFromBunker)
            : base(id, mission)
        {
            User = user;
            HomePlanetId = user.HomePlanetId;
            TargetPlanetId = target;
            Status = FlightStatusType.ToTarget;
            Fleet = fleet;
            _speedFactor = speedFactor;
            RallyId = rallyId;
            _timelineController = timelineController;
            TakenFromBunker = takenFromBunker;

            // Registration happens here, before StartFlight, so the flight is listed even while no
            // timeline runs yet.
            user.Flights.OnRallyFlightCreated(this);
        }

        public RallyFlight(User user, RallyFlightInfo info) : base(info.Id, info.Mission)
        {
            User = user;

            HomePlanetId = info.Home;
            TargetPlanetId = info.Target;
            Status = info.Status;
            RallyId = info.RallyId;
            Fleet = new Fleet(info.Fleet, user.Bonuses, user);
            // Reverses the byte percentage written by ToInfo; for example, a stored 50 becomes
            // 0.5.
            _speedFactor = .01f * info.SpeedFactor;

            // The restored timeline reuses OnToTargetFlightDone, so its completion still starts
            // the mission.
            _toTargetTP = new Timeline<Guid>(info.ToTargetTimelineProcess.Id, info.ToTargetTimelineProcess, OnToTargetFlightDone, TimelineName);

            if (info.ToHomeTimelineProcess != null)
            {
                _toHomeTP = new Timeline<Guid>(info.ToHomeTimelineProcess.Id, info.ToHomeTimelineProcess, OnToHomeFlightDone, TimelineName);
            }

            // Bunker units are reloaded as UnitInfo objects typed as IFleetUnit.
            TakenFromBunker = info.TakenFromBunker.SafeCast<IFleetUnit>().ToList();
        }

        public override Timeline<Guid> ToTargetTP { get { return _toTargetTP; } }

        public override Timeline<Guid> ToHomeTP { get { return _toHomeTP; } }

        public List<IFleetUnit> TakenFromBunker { get; private set; }

        public Fleet Fleet { get; private set; }

        public Guid RallyId { get; private set; }

        public void ResumeTimelines()
        {
            switch (Status)
            {
                case FlightStatusType.ToHome:
                case FlightStatusType.ToTarget:
                    {
                        var timeline = CurrentTP;
                        // An uninitialized timeline is neither re-added nor registered with
                        // notifiers.
                        if (timeline.IsInited)
                        {
                            _timelineController.AddTimelineProcess(timeline);
                            RegisterFlight();
                        }
                        break;
                    }
                case FlightStatusType.OnMission:
                    // A flight saved mid-mission restarts its mission instead of resuming a
                    // timeline.
                    StartMission();
                    break;
            }
        }

        public override int UnitsCount { get { return Fleet.UnitsCount; } }

        public override bool Fake { get { return false; } }

        public override void StartFlight()
        {
            Status = FlightStatusType.ToTarget;
            var result = _timelineController.StartTimelineProcess(Guid.NewGuid(), CalculateOneWayTime(), OnToTargetFlightDone, TimelineName);
            // On failure the flight keeps status ToTarget with no timeline, no notifier
            // registration and no fuel charged.
            if (result.Failure)
            {
                SharedLogs.Instance.LogError(String.Format("Failed to start rally timeline to target for user {0}", User.Id));
                return;
            }
            _toTargetTP = result.Data;

            RegisterFlight();

            // Fuel is charged for the duration the started timeline actually received, and only
            // after the timeline and registration have succeeded.
            var oneWayTime = (float) ToTargetTP.TotalTime.TotalSeconds;
            FleetFlight.TakeFuel(oneWayTime, User, Fleet, _speedFactor);
        }

        private void OnToTargetFlightDone()
        {
            StartMission();
        }

        public void OnMissionEnded()
        {
            // Only ReturnNoAction and WinReturn send the fleet home; any other result removes the
            // flight without returning the fleet to a planet here.
            if (ActionResult == FlightActionResult.ReturnNoAction || ActionResult == FlightActionResult.WinReturn)
            {
                Status = FlightStatusType.ToHome;
                // Either reuses the outbound duration or recomputes the time from the current
                // Fleet units, whose slowest member may have changed during the mission.
                var time = GameParams.Instance.UseSameFlightTimeOnReturn
                    ? ToTargetTP.StopTime - ToTargetTP.StartTime
                    : CalculateOneWayTime();
                var result = _timelineController.StartTimelineProcess(Guid.NewGuid(), time, OnToHomeFlightDone, TimelineName);
                if (result.Failure)
                {
                    SharedLogs.Instance.LogError(String.Format("Failed to start rally timeline to home for user {0}", User.Id));
                    return;
                }
                _toHomeTP = result.Data;

                RegisterFlight();
            }
            else
            {
                RemoveFlight();
            }
        }

        protected internal override void OnToHomeFlightDone()
        {
            // The status guard means the fleet is added to the home planet only while the flight
            // is heading home.
            if (Status != FlightStatusType.ToHome) return;

            // Notifiers are cleared first, then the flight is removed from the user, and only then
            // does the fleet land at home.
            UnregisterFlight();
            RemoveFlight();
            AddFleetToUserPlanet(HomePlanetId);
        }

        protected override void RegisterFlight(PlanetId planetId)
        {
            var notifier = User.Galaxy.GetNotifier(planetId);
            // Planets without a notifier are skipped silently, both here and when unregistering.
            if (notifier != null)
            {
                notifier.AddFlight(this);
            }
        }

        protected override void UnregisterFlight(PlanetId planetId)
        {
            var notifier = User.Galaxy.GetNotifier(planetId);
            if (notifier != null)
            {
                notifier.RemoveFlight(this);
            }
        }

        private void RemoveFlight()
        {
            User.Flights.RemoveFlight(this);
        }

        public TimeSpan CalculateOneWayTime()
        {
            return FlightUtilities.CalculateTimeSpan(User, Fleet.Units, HomePlanetId, TargetPlanetId, _speedFactor);
        }

        public override FlightInfoBase ToInfo()
        {
            return new RallyFlightInfo
            {
                Fleet = Fleet.ToInfo(),
                Home = HomePlanetId,
                Id = Id,
                Target = TargetPlanetId,
                Status = Status,
                Mission = Mission,
                RallyId = RallyId,
                SpeedFactor = (byte) (_speedFactor * 100),
                ToHomeTimelineProcess = ToHomeTP.ToInfo(),
                ToTargetTimelineProcess = ToTargetTP.ToInfo(),
                UserId = User.Id,
                TakenFromBunker = TakenFromBunker.Select(u => u.AsUnitInfo()).ToList(),
            };
        }
    }
}
