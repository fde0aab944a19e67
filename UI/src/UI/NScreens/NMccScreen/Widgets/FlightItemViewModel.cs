/*
 * Supplies the data behind a flight row. OnActivated resolves the flight owner, which many
 * properties depend on through IsFriendlyFlight, and resets status tracking. LoadTargetInfo
 * fetches participant info, picks the target entry and raises TargetInfoLoaded. It then looks up
 * the target galaxy entity, from the cache or through the galaxy loader, and raises
 * TargetEntityLoaded. UpdateStatus is polled by the view and raises FlightStatusChanged when the
 * status differs from the previous poll.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Storable.Reports.Participants;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;
using Client.Helpers;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FlightItemViewModel : ViewModelBase<ViewParams<IFlight>>
    {
        public event Action<bool> FlightStatusChanged = animate => { };
        public event Action TargetInfoLoaded = () => { };
        public event Action TargetEntityLoaded = () => { };

        public GalaxyEntityViewInfo TargetInfo { get; private set; }

        private const string DefaultNameLabelFormat = "{entityName}";
        private const string RallyNameLabelFormat = "{corpName} {corpTag}";
        private const string PlayerCorpLabelFormat = "{corpTag}";
        private const string PirateCorpLabelFormat = "{corpName}";
        private const string RallyCorpLabelFormat = "";

        /// <summary>
        /// The last polled status and whether any change has been reported since activation; both
        /// are reset in OnActivated.
        /// </summary>
        private FlightStatusType _prevStatus;
        private bool _statusInited;

        private IFlight Flight { get { return ViewParams.Value; } }
        private FlightOwner Owner { get; set; }

        /// <summary>
        /// True for the FlightReportInfo and FlightPublicInfo kinds, which keep progress and time
        /// computed even when the flight is fake.
        /// </summary>
        private bool IsStaticFlightInfo { get { return Flight is FlightReportInfo || Flight is FlightPublicInfo; } }
        private bool TargetIsMyPlanet { get { return GameClient.Instance.User.Planets.Contains(Flight.TargetPlanetId); } }
        private bool HasStaticInfoDetails { get { return IsStaticFlightInfo && (Flight.Mission == FlightMissionType.Attack || Flight.Mission == FlightMissionType.Raid || Flight.Mission == FlightMissionType.CollectorsAttack); } }
        private bool IsJointMission { get { return Flight.Mission == FlightMissionType.CollectorsAttack || Flight.Mission == FlightMissionType.Raid; } }

        public bool IsFriendlyFlight{get{return (Owner == FlightOwner.Player || Owner == FlightOwner.Ally);}}
        public bool HasDetails { get { return Flight is FleetFlight || HasStaticInfoDetails; } }
        public bool FlightFinished { get { return !Client.Helpers.FlightHelper.IsFlightActive(Flight); } }
        public DateTime FlightStartTime { get { return Flight.TimeFlightStarted; } }
        public DateTime FlightFinishTime { get { return Flight.TimeFlightEnded;  } }
        /// <summary>
        /// The avatar is hidden for enemy collectors attacks, for pirate targets, and while no
        /// target info is loaded.
        /// </summary>
        public bool ShowTargetAvatar { get { return (IsFriendlyFlight || MissionType != FlightMissionType.CollectorsAttack) && TargetInfo != null && !TargetInfo.IsPirate; } }
        public FlightMissionType MissionType { get { return Flight.Mission; } }
        public string MissionDescriptionKey { get { return Client.Helpers.FlightHelper.GetMissionDescriptionKey(Owner, MissionType, Flight.Status); } }
        /// <summary>
        /// The bar runs left to right when heading to my planet or coming back from elsewhere, and
        /// right to left otherwise.
        /// </summary>
        public UIProgressBar.FillDirection FlightDirection
        {
            get
            {
                if(TargetIsMyPlanet)
                {
                    return Flight.Status == FlightStatusType.ToTarget ? UIProgressBar.FillDirection.LeftToRight : UIProgressBar.FillDirection.RightToLeft;
                }

                return Flight.Status == FlightStatusType.ToTarget ? UIProgressBar.FillDirection.RightToLeft : UIProgressBar.FillDirection.LeftToRight;
            }
        }

        public bool CanReturn
        {
            get
            {
                // Only the player's own real flights can return, and never colonization flights.
                if(Owner != FlightOwner.Player || Flight.Fake || Flight.Mission == FlightMissionType.Colonization)
                    return false;

                // Return is allowed while on mission, or for a raid that is still performing.
                bool canReturn = Flight.Status == FlightStatusType.OnMission || (Flight.Mission == FlightMissionType.Raid && Flight.Status == FlightStatusType.Performing);
                return canReturn;
            }
        }

        /// <summary>
        /// Elapsed time divided by total flight time, not clamped. Example: start at 0 s, end at
        /// 600 s and now at 150 s give 0.25; after arrival the value exceeds 1.
        /// </summary>
        public float FlightProgress
        {
            get
            {
                if(Flight.Fake && !IsStaticFlightInfo)
                    return 0f;

                DateTime nowTime = SA.Common.SharedProviders.SharedTime.Instance.Now;
                DateTime startTime = Flight.TimeFlightStarted;
                DateTime finishTime = Flight.TimeFlightEnded;

                double progress = ((nowTime - startTime).TotalMilliseconds) / ((finishTime - startTime).TotalMilliseconds);
                return (float)progress;
            }
        }

        /// <summary>
        /// Negative once the finish time has passed.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                if(Flight.Fake && !IsStaticFlightInfo)
                    return TimeSpan.Zero;

                DateTime nowTime = SA.Common.SharedProviders.SharedTime.Instance.Now;
                DateTime finishTime = Flight.TimeFlightEnded;

                TimeSpan span = finishTime - nowTime;
                return span;
            }
        }

        public void LoadTargetInfo()
        {
            Client.Utilities.ParticipantsInfoProvider.GetParticipantInfosByFlight(Flight, OnParticipantsInfoLoaded);
        }

        public void UpdateStatus()
        {
            if(FlightFinished)
            {
                return;
            }

            // The first difference after activation reports false because _statusInited is still
            // false. The flag is then set to true, so later changes report true.
            if (Flight.Status != _prevStatus)
            {
                FlightStatusChanged(_statusInited);

                _statusInited = true;
            }

            _prevStatus = Flight.Status;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            _statusInited = false;
            // Seeded with Done, so the first update fires unless the flight
            // already has that status.
            _prevStatus = FlightStatusType.Done;

            Owner = Client.Helpers.FlightHelper.GetFlightOwner(Flight);
        }

        private void OnParticipantsInfoLoaded(ParticipantInfo[] participantsInfo)
        {
            // Friendly flights take the second participant as the target and others take the
            // first; a missing or null entry leaves TargetInfo unchanged.
            if(IsFriendlyFlight)
            {
                if(participantsInfo.Length >= 2 && participantsInfo[1] != null)
                {
                    TargetInfo = new GalaxyEntityViewInfo(participantsInfo[1]);
                }
            }
            else
            {
                if(participantsInfo.Length >= 1 && participantsInfo[0] != null)
                {
                    TargetInfo = new GalaxyEntityViewInfo(participantsInfo[0]);
                }
            }

            // Raised even when no entry was usable, so the view still refreshes.
            TargetInfoLoaded();

            LoadTargetEntity();
        }

        private void LoadTargetEntity()
        {
            // For friendly flights the target is the destination planet; otherwise it is the home
            // planet of the incoming flight.
            PlanetId targetId = IsFriendlyFlight ? Flight.TargetPlanetId : Flight.HomePlanetId;

            GalaxyEntity targetEntity = GameClient.Instance.UserGalaxy.GetEntity(targetId);
            if(targetEntity != null)
            {
				// A cached entity answers synchronously; otherwise the loader command calls back
				// later.
				OnTargetEntityLoaded(targetEntity);
                return;
            }

            GameClient.Instance.GalaxyLoader.GetPlanetInfoCommand(targetId, OnTargetEntityLoaded);
        }

        private void OnTargetEntityLoaded(GalaxyEntity entity)
        {
            // Replaces any participant-based TargetInfo with one built from the entity.
            TargetInfo = new GalaxyEntityViewInfo(entity);
            TargetEntityLoaded();
        }
    }
}
