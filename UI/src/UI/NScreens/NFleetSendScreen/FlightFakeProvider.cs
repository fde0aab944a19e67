/*
 * Creates a client-side placeholder flight and adds it to or removes it from the user's flight
 * list. The constructor builds a single FakeFlight. EnableStub adds that instance to the user
 * provider's flights and DisableStub removes the same instance. FakeFlight implements IFlight with
 * fixed data: it always reports itself as fake, its end time is the start time plus a number of
 * seconds, and UpdateState moves its status forward.
 */
using System;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;

namespace UI.NScreens.NFleetSendScreen
{
    public class FlightFakeProvider : IFakeProvider
    {
        /// <summary>
        /// The single instance passed to both EnableStub and DisableStub, so removal targets
        /// exactly the object that was added.
        /// </summary>
        private readonly FakeFlight _fakeFlight;

        public FlightFakeProvider(FlightMissionType mission, int flightId, DateTime timeToStart, PlanetId homePlanetId, PlanetId targetPlanetId, int unitsCount, int timeToReachDestination = 0)
        {
            _fakeFlight = new FakeFlight(mission, flightId, timeToStart, homePlanetId, targetPlanetId, unitsCount, timeToReachDestination);
        }

        public FakeFlight Flight
        {
            get { return _fakeFlight; }
        }

        public void EnableStub()
        {
            GameClient.Instance.UserProvider.Flights.AddFakeFlight(_fakeFlight);
        }

        public void DisableStub()
        {
            GameClient.Instance.UserProvider.Flights.RemoveFakeFlight(_fakeFlight);
        }

        public class FakeFlight : IFlight
        {
            /// <summary>
            /// Every fake flight starts out heading to its target.
            /// </summary>
            private FlightStatusType _status = FlightStatusType.ToTarget;
            /// <summary>
            /// Set only when the flight switches to OnMission. Until then it keeps the DateTime
            /// default.
            /// </summary>
            private DateTime _missionEndTime;

            public FakeFlight(FlightMissionType mission, int flightId, DateTime timeToStart, PlanetId homePlanetId, PlanetId targetPlanetId, int unitsCount, int timeToReachDestination = 0)
            {
                Id = flightId;
                HomePlanetId = homePlanetId;
                TargetPlanetId = targetPlanetId;
                UnitsCount = unitsCount;
                Mission = mission;
                TimeFlightStarted = timeToStart;
                // Example: 30 for timeToReachDestination makes the flight end 30 seconds after
                // timeToStart. The default of 0 makes the end equal the start, so the first
                // UpdateState at or after the start moves the flight to OnMission.
                TimeFlightEnded = timeToStart + new TimeSpan(0, 0, timeToReachDestination);

            }

            public FlightStatusType Status
            {
                get { return _status; }
                // Setting OnMission directly skips the time set in UpdateState. _missionEndTime
                // then still holds the DateTime minimum, so the next UpdateState switches straight
                // to ToHome.
                set { _status = value; }
            }

            public DateTime TimeFlightStarted { get; private set; }
            public DateTime TimeFlightEnded { get; private set; }
            public int Id { get; private set; }

            /// <summary>
            /// Moves the status forward only when called: ToTarget becomes OnMission at arrival,
            /// and half a second later it becomes ToHome. After that it stays ToHome.
            /// </summary>
            public void UpdateState()
            {
                switch (_status)
                {
                    case FlightStatusType.ToTarget:
                        if (SharedTime.Instance.Now >= TimeFlightEnded)
                        {
                            _status = FlightStatusType.OnMission;
                            _missionEndTime = SharedTime.Instance.Now.AddSeconds(0.5);
                        }
                        break;
                    case FlightStatusType.OnMission:
                        if (SharedTime.Instance.Now >= _missionEndTime)
                        {
                            _status = FlightStatusType.ToHome;
                        }
                        break;
                    default:
                        break;
                }
            }

            public PlanetId HomePlanetId { get; private set; }
            public PlanetId TargetPlanetId { get; private set; }
            /// <summary>
            /// Lets flight consumers tell this placeholder apart from real flights.
            /// </summary>
            public bool Fake { get { return true; } }
            public bool Shown { get; set; }
            public int UnitsCount { get; private set; }
            public FlightMissionType Mission { get; private set; }
            public FlightInfoBase ToInfo()
            {
                // The fake flight has no info form, so callers of ToInfo get null.
                return null;
            }
        }
    }
}
