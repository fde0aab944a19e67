/*
 * Models a flight that travels to a target planet and back, with one timeline per leg. Subclasses
 * supply both timelines, the unit count, the stored-info conversion and the per-planet register
 * and unregister hooks. Status selects the active timeline, and the start time, end time and
 * IsStarted all read from it. Before that timeline is initialised, the times fall back to the
 * shared current time. The parameterless RegisterFlight and UnregisterFlight overloads call the
 * per-planet hooks for both the home and the target planet.
 */
namespace SA.Shared.Logic.Modules.UserLogic.Flights
{
    using System;
    using Timelines;
    using SA.Shared.Logic.Modules.Timelines;
    using World.GalaxyLogic;

    public abstract class RallyFlightBase : IFlight, IFlight2<Guid>, IFlightBasicInfo
    {
        private readonly int _id;
        private readonly FlightMissionType _mission;

        public abstract Timeline<Guid> ToTargetTP { get; }
        public abstract Timeline<Guid> ToHomeTP { get; }
        public abstract int UnitsCount { get; }
        public abstract bool Fake { get; }

        public abstract Storable.UserLogic.FlightInfoBase ToInfo();
        public abstract void StartFlight();
        protected internal abstract void OnToHomeFlightDone();
        protected abstract void RegisterFlight(PlanetId planetId);
        protected abstract void UnregisterFlight(PlanetId planetId);

        protected RallyFlightBase(int id, FlightMissionType mission)
        {
            _id = id;
            _mission = mission;
            // Every flight starts with no action result; only subclasses can change it, through
            // the protected setter.
            ActionResult = FlightActionResult.None;
        }

        public int Id { get { return _id; } }
        public FlightMissionType Mission { get { return _mission; } }

        public PlanetId HomePlanetId { get; protected set; }

        public PlanetId TargetPlanetId { get; protected set; }

        public User User { get; protected set; }

        public virtual Timeline<Guid> CurrentTP
        {
            // Any status other than ToTarget, not only ToHome, selects the return timeline.
            get { return Status == FlightStatusType.ToTarget ? ToTargetTP : ToHomeTP; }
        }

        public DateTime TimeFlightStarted
        {
            get
            {
                var currentTP = CurrentTP;
                // Until the active timeline is initialised this returns the shared clock's current
                // time, so two reads can return different values.
                return currentTP.IsInited ? currentTP.StartTime : SA.Common.SharedProviders.SharedTime.Instance.Now;
            }
        }

        public DateTime TimeFlightEnded
        {
            get
            {
                var currentTP = CurrentTP;
                return currentTP.IsInited ? currentTP.StopTime : SA.Common.SharedProviders.SharedTime.Instance.Now;
            }
        }

        /// <summary>
        /// This checks only the timeline Status selects: a flight with status ToHome whose return
        /// timeline is not yet initialised reports false even if its outbound leg ran.
        /// </summary>
        public bool IsStarted { get { return CurrentTP.IsInited; } }

        public FlightStatusType Status { get; protected set; }

        public FlightActionResult ActionResult { get; protected set; }

        protected void RegisterFlight()
        {
            // The planet the flight is heading toward is registered first, then the other one. Any
            // status other than the two travel states registers nothing.
            switch (Status)
            {
                case FlightStatusType.ToTarget:
                    RegisterFlight(TargetPlanetId);
                    RegisterFlight(HomePlanetId);
                    break;
                case FlightStatusType.ToHome:
                    RegisterFlight(HomePlanetId);
                    RegisterFlight(TargetPlanetId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Empty by default, so overriding it is optional.
        /// </summary>
        protected virtual void ReturnPrerequisitesDone()
        {
        }

        protected void UnregisterFlight()
        {
            // Both planets are unregistered whatever the status, target first.
            UnregisterFlight(TargetPlanetId);
            UnregisterFlight(HomePlanetId);
        }
    }
}
