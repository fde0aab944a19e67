/*
 * Fakes a fleet attack on a tutorial NPC station so the tutorial can show a battle without a real
 * flight. Execute finds the fake station, draws a stub flight to it and starts a coroutine that
 * updates the flight each frame until it is Done. The coroutine then optionally registers a battle
 * effect, waits, and plays an explosion. When the step triggers, or when the tutorial is finished
 * early, CreateAndSendFakeReport builds a scripted battle report and removes the station. It then
 * enqueues the quest-finish command. The _fakeReportCreated flag ensures the report is built at
 * most once across these two paths.
 */
using System;
using System.Collections;
using System.Linq;
using UI.NScreens.NFleetSendScreen;
using Client.Utilities;
using Core;
using Core.ErrorHandling;
using Core.Utilities;
using Core.Versioning;
using DG.Tweening;
using Game;
using Game.Common.Modes;
using Game.GlobalMode;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.Common.SharedProviders;
using SA.Shared.Client;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Modules.UserLogic.Tutorial;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepDerived;
using SA.Shared.Logic.Modules.UserLogic.Tutorial.TutorialStepProcessors;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.UnitParams;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.GalaxyLogic;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;
using UserPlanetLogic = SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace Client.Wrappers.Tutorial.ClientTutorialStepProcessors
{
    public class FakeSendFleetTutorialStepProcessor : ClientBaseTutorialStepProcessor
    {
        /// <summary>
        /// Resolved on every access from the current scene, so it returns whatever global map mode
        /// exists at that moment rather than a cached one.
        /// </summary>
        private static GlobalMapGameMode GlobalMapGameMode
        {
            get { return MainApplication.Instance.GetScene<GameSceneManager>().GetMode<GlobalMapGameMode>(GameModeType.GlobalMap); }
        }

        private FakeSendFleetTutorialStep _fakeSendFleetTutorialStep;
        private NpcStation _npcStation;
        /// <summary>
        /// _fakePosition and _id are filled in Execute; _id is used later by the coroutine to
        /// register the battle at the station.
        /// </summary>
        private Vector3 _fakePosition;
        private PlanetId _id;
        /// <summary>
        /// Set once the report path has started; it blocks a second report when cleanup runs after
        /// the step already triggered.
        /// </summary>
        private bool _fakeReportCreated;
        /// <summary>
        /// Passed as the duration argument to both FlightFakeProvider instances, so the outgoing
        /// and the finished flight lines use the same value.
        /// </summary>
        public const int FlightDuration = 3;

        public FakeSendFleetTutorialStepProcessor(TutorialSystem tutorialSystem, ITutorialErrorsHandler errorsHandler) : base(tutorialSystem, errorsHandler)
        {
        }

        public override void Execute(TutorialStep step)
        {
            base.Execute(step);

            _fakeSendFleetTutorialStep = (FakeSendFleetTutorialStep)step;
            TutorialHelper.EnterTutorialMode(textIDs: _fakeSendFleetTutorialStep.StringIDs);

            // Takes the first FakeNpcStation entity in the user's galaxy; without one the step
            // cannot run and throws before any flight is created.
            _npcStation = (NpcStation)GameClient.Instance.UserGalaxy.GetEntities().FirstOrDefault(u => u is FakeNpcStation);
            if (_npcStation == null)
            {
                throw new Exception("Npc Station is null");
            }

            _id = _npcStation.Id;

            // The stub flight goes from the user's planet to the station. Marking it Shown and
            // enabling the stub before drawing the line lets the map treat it like a visible
            // flight.
            FlightFakeProvider fleetSendStorageProvider = new FlightFakeProvider(FlightMissionType.Escape, 0, SharedTime.Instance.Now, GameClient.Instance.PlanetProvider.UserPlanet.Id, _npcStation.Id, 10, FlightDuration);
            fleetSendStorageProvider.Flight.Shown = true;
            fleetSendStorageProvider.EnableStub();
            GlobalMapGameMode.FleetLineController.CreateFakeFlightFleetLine(fleetSendStorageProvider.Flight);

            // The coroutine runs on the shared helper behaviour, not on this processor, so it
            // keeps running regardless of this object's state.
            GameClient.Instance.HelperBehaviour.StartCoroutine(WaitForFlightMission(_npcStation, fleetSendStorageProvider.Flight, FlightStatusType.Done));
        }

        private IEnumerator WaitForFlightMission(NpcStation npcStation, FlightFakeProvider.FakeFlight flight, FlightStatusType targetStatus)
        {
            // UpdateState is called once per frame and is the only thing here that advances the
            // status; the loop exits as soon as it reaches the target status.
            while (targetStatus != flight.Status)
            {
                flight.UpdateState();
                yield return null;
            }

            MainApplication mainApplication = MainApplication.Instance;
            MainVersioning mainVersioning = mainApplication.MainVersioning;
            // When the BattleFx functionality is available, a battle is registered at the station
            // and the explosion is delayed. Otherwise the explosion plays right after the flight
            // is done.
            bool noBattleFX = !mainVersioning.CheckIfAvailable(MainVersioning.Functionality.BattleFx);

            if (!noBattleFX)
            {
                GameClient.Instance.BattlesStore.RegisterBattle(_id, SharedTime.Instance.Now);

                float timeToWait = 8f;
                // Counts down frame time, and the loop runs while the value is still non-negative,
                // so the wait lasts slightly over 8 seconds.
                while (timeToWait >= 0f)
                {
                    timeToWait -= Time.deltaTime;
                    yield return null;
                }
            }

            GlobalMapGameMode.MapFXManager.PlayFX(VisualEffectType.NPCExplosionPolymerFX, vfx =>
                {
                });
        }

        protected override void OnStepTriggered()
        {
            // The report is built before the step field is cleared and before the base class
            // advances the tutorial, so the report and finish command come first.
            CreateAndSendFakeReport(false);
            _fakeSendFleetTutorialStep = null;
            base.OnStepTriggered();
        }

        private void CreateAndSendFakeReport(bool isCleanup)
        {
            // A second call, for example from cleanup after a normal trigger, does nothing and
            // enqueues no extra finish command.
            if (_fakeReportCreated)
            {
                return;
            }
            // The cleanup path with no station (Execute never found one) skips the report and only
            // finishes the quest. The flag stays unset in this case.
            if (isCleanup && _npcStation == null)
            {
                GameClient.Instance.Commander.EnqueueCommand(new TutorialFakePirateAttackQuestFinishCmd());
                return;
            }
            // The flag is set before the try block, so even if building the report throws, later
            // calls will not retry it; the finish command at the end still runs.
            _fakeReportCreated = true;
            try
            {
                User user = GameClient.Instance.User;
                SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.UserPlanet planetProviderUserPlanet = GameClient.Instance.PlanetProvider.UserPlanet;
                FakeBattleReport report = new FakeBattleReport("SendFakeFleet") { Mission = FlightMissionType.Escape, Result = BattleReport.ResultType.Attacker, IsTargetDestroyed = true };
                report.Attacker.SetInfo(user, planetProviderUserPlanet);
                var unitListFromPlanetFleet = planetProviderUserPlanet.Fleet.Units.ToList();
                // Keeps a unit if it is a ship or has the Cargo specialization; only units that
                // are neither are dropped from the attacker's start list.
                unitListFromPlanetFleet.RemoveAll(u => u.Params.Category != CategoryType.Ship && u.Params.Specialization != SpecializationType.Cargo);
                report.Attacker.StartUnits = unitListFromPlanetFleet.Select(unit => new UnitInfo { Id = unit.Params.Id, Count = unit.Count }).ToList();
                report.Attacker.DeadUnits = new System.Collections.Generic.List<UnitInfo>()
                {
                    new UnitInfo() { Id = "LightFighter", Count = 1 },
                    new UnitInfo() { Id = "HeavyFighter", Count = 1 },
                    new UnitInfo() { Id = "Cruiser", Count = 1 },
                };
                // Defender info comes from the helper's stored NPC info when present, else from
                // the station entity. It must be looked up before the station is removed.
                var nPCInfo = TutorialHelper.FakeNpcInfo;
                var npcBase = GameClient.Instance.UserGalaxy.GetEntity(_npcStation.Id) as NpcStation;
                if (nPCInfo != null)
                {
                    report.Defender.SetInfo(nPCInfo);
                }
                else if (npcBase != null)
                {
                    report.Defender.SetInfo(npcBase);
                }
                report.Defender.StartUnits = new System.Collections.Generic.List<UnitInfo>() { new UnitInfo() { Id = "LightFighter", Count = 27 } };
                // The defender loses everything, so its dead list is the same list instance as its
                // start list and its power change is -810. The attacker's power change is -470,
                // the power of its dead ships.
                report.Defender.DeadUnits = report.Defender.StartUnits;
                report.Defender.ShipUnitsPower = 810;
                report.Defender.DeadShipsPower = report.Defender.ShipUnitsPower;
                report.Defender.UserPowerDif = -(int)report.Defender.ShipUnitsPower;
                report.Attacker.ShipUnitsPower = 2170;
                report.Attacker.DeadShipsPower = 470;
                report.Attacker.UserPowerDif = -(int)report.Attacker.DeadShipsPower;
                report.Attacker.Efficiency = 78;
                Resources resources = new Resources
                {
                    Metal = 12760,
                    Polymer = 2020
                };
                Resources resources1 = new Resources
                {
                    Metal = 230,
                    Polymer = 3010,
                    AM = 1900
                };
                // Captured and total resources share one Resources instance, and recycled and
                // captured debris share the other.
                report.UserResources = new BattleReport.BattleResources
                {
                    CapturedResources = resources1,
                    TotalResources = resources1,
                    RecycledDebris = resources,
                    CapturedDebris = resources
                };
                if (npcBase != null)
                {
                    GameClient.Instance.UserGalaxy.RemoveNpcStation(npcBase.Id);
                }
                // The report is delivered and then at once marked as seen in the list.
                GameClient.Instance.ReportStore.OnReport(report, true);
                GameClient.Instance.ReportStore.MarkAsRead(report, ClientReportStatus.SeenInList);

                // Only the normal trigger path draws a second, already Done flight line. Cleanup
                // skips it because fake flights are cleared right afterwards.
                if (!isCleanup)
                {
                    FlightFakeProvider fleetSendStorageProvider2 = new FlightFakeProvider(FlightMissionType.Escape, 0, SharedTime.Instance.Now, planetProviderUserPlanet.Id, _npcStation.Id, 10, FlightDuration);
                    fleetSendStorageProvider2.Flight.Shown = true;
                    fleetSendStorageProvider2.Flight.Status = FlightStatusType.Done;
                    fleetSendStorageProvider2.EnableStub();
                    GlobalMapGameMode.FleetLineController.CreateFakeFlightFleetLine(fleetSendStorageProvider2.Flight);
                }
            }
            catch (Exception e)
            {
                uLogger.Log("CreateAndSendFakeReport error: " + e, uLogLevel.Error);
            }
            GameClient.Instance.Commander.EnqueueCommand(new TutorialFakePirateAttackQuestFinishCmd());
        }

        /// <summary>
        /// The base cleanup runs first. Failures in the steps below are logged, not rethrown.
        /// </summary>
        public override void CleanupOnTutorialFinish()
        {
            base.CleanupOnTutorialFinish();
            try
            {
                // Clearing the stored NPC info first makes a cleanup-built report take defender
                // info from the station entity, if one is still present.
                TutorialHelper.FakeNpcInfo = null;
                CreateAndSendFakeReport(true);
                GameClient.Instance.UserProvider.Flights.ClearFakeFlights();
            }
            catch (Exception e)
            {
                uLogger.Log("Cleanup error: " + e, uLogLevel.Error);
            }
        }
    }
}
