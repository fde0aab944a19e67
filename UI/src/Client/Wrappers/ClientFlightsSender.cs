/*
 * Turns a player's fleet or probe dispatch request into a queued server command, checking it on
 * the client first and asking for confirmation where needed. StartSendFlightFlow is the entry
 * point. It rejects an empty selection and asks about predicted losses. CanWarp then checks for
 * warp slots, TrySendFleet checks the flight and its fuel, and an optional NPC-availability query
 * runs before SendFleetFlight enqueues the command. Each command carries a FlightFakeProvider with
 * a predicted flight id and duration, and its callback marks the fleet lines dirty or shows a
 * localized error. FlightSendRequest carries the player's choices through these steps and reports
 * the outcome exactly once to its listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Client.Wrappers;
using Core;
using Core.ErrorHandling;
using Game.GlobalMode.Visual.Fleets;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Common.SharedProviders;
using SA.Shared.Client.Commands;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Commands.Common;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using UI;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NScreens.NFleetSendScreen;
using UI.NScreens.NWarpComplexScreen.Views;

namespace Client.Wrappers
{
    public class ClientFlightsSender : ClientBase
    {
        /// <summary>
        /// Returns true only when the flight rules allow the mission and the home planet holds
        /// enough AM to pay the fuel. FlightDriveBlockedOnScreens and CloakUsedOnScreens are
        /// accepted here as sendable, alongside None. When fuel is short, it opens the resources
        /// context screen so the player can obtain AM, and returns false. Any other error code goes
        /// to ShowErrorMessage. The resources argument takes no part in the check.
        /// </summary>
        public bool CanSendFleetFlight(FlightMissionType missionType, UserPlanet homePlanet, PlanetId targetPlanetId, List<UnitInfo> selectedShips, float speedFactor, Resources resources)
        {
            var data = GameClient.Instance.User.Flights.CanCreateFleetFlight(targetPlanetId, missionType, selectedShips, speedFactor);
            if (data == ErrorCode.None || data == ErrorCode.FlightDriveBlockedOnScreens || data == ErrorCode.CloakUsedOnScreens)
            {
                // Fuel is computed only after the rules pass, from the ship list, both planets and
                // the speed factor.
                var fuelAmount = FlightUtilities.CalculateFuel(User, selectedShips, homePlanet.Id, targetPlanetId, speedFactor);
                var resourceNeed = Resources.Create(Resources.Type.AM, fuelAmount);

                if (homePlanet.Resources.IsLess(resourceNeed))
                {
                    var resourceRequest = resourceNeed;
                    var needMessage = NLocaleSystem.GetString("N_Fleet_FlightToAnotherPlanet");
                    var sprite = IconsHelper.GetAttackSpriteName();
                    QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.ResourcesContext, new UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreenParameters(resourceRequest, needMessage, sprite, new ItemTarget { TargetType = EntityParams.EntityType.Planet }));
                    return false;
                }
                return true;
            }
            ShowErrorMessage(data);
            return false;
        }

        /// <summary>
        /// Picks the first mission in the fixed order MiningSecteroid, then Transport, that
        /// CanCreateFleetFlight accepts with None or FlightDriveBlockedOnScreens.
        /// CloakUsedOnScreens is not accepted here, unlike in CanSendFleetFlight. When neither
        /// mission is accepted, the error shown is the one from the last check, Transport, and None
        /// is returned.
        /// </summary>
        public FlightMissionType GetPossibleMission(UserPlanet homePlanet, PlanetId targetPlanetId, List<UnitInfo> selectedShips, float speedFactor, Resources resources)
        {
            FlightMissionType missionType = FlightMissionType.None;
            ErrorCode data = ErrorCode.None;
            var missionsForCheck = new[] { FlightMissionType.MiningSecteroid, FlightMissionType.Transport };
            foreach (var mission in missionsForCheck)
            {
                data = GameClient.Instance.User.Flights.CanCreateFleetFlight(targetPlanetId, mission, selectedShips, speedFactor);
                if (data == ErrorCode.None || data == ErrorCode.FlightDriveBlockedOnScreens)
                {
                    missionType = mission;
                    break;
                }
            }

            if (missionType != FlightMissionType.None)
            {
                var fuelAmount = FlightUtilities.CalculateFuel(User, selectedShips, homePlanet.Id, targetPlanetId, speedFactor);
                var resourceNeed = Resources.Create(Resources.Type.AM, fuelAmount);

                // A fuel shortfall opens the resources screen, but the chosen mission is still
                // returned, exactly as on the normal path.
                if (homePlanet.Resources.IsLess(resourceNeed))
                {
                    var resourceRequest = resourceNeed;
                    var needMessage = NLocaleSystem.GetString("N_Fleet_FlightToAnotherPlanet");
                    var sprite = IconsHelper.GetAttackSpriteName();
                    QUATELORSystem.Instance.ShowScreen(QUATELOR.Screens.ScreenType.ResourcesContext, new UI.NScreens.NResourcesContextUseScreen.NResourcesContextUseScreenParameters(resourceRequest, needMessage, sprite, new ItemTarget { TargetType = EntityParams.EntityType.Planet }));
                    return missionType;
                }
            }
            else
            {
                ShowErrorMessage(data);
            }
            return missionType;
        }

        /// <summary>
        /// Enqueues the send command and registers a local placeholder flight so the UI can show it
        /// before the server answers. The placeholder and the command share the same start time.
        /// </summary>
        public void SendFleetFlight(FlightMissionType missionType, PlanetId homePlanetId, PlanetId targetPlanetId, List<UnitInfo> selectedShips, float speed, SA.Shared.Logic.Storable.UserLogic.Resources resources)
        {
            var currentTime = SharedTime.Instance.Now;
            var cmd = new SendFleetFlightCmd()
            {
                Mission = missionType,
                TargetPlanet = targetPlanetId,
                Units = selectedShips,
                Resources = resources,
                SpeedFactor = speed,
                TimeStart = currentTime
            };
            // The id the server is expected to assign next; it only matches if no other flight is
            // created before this command is processed.
            var futureFlightId = GameClient.Instance.User.Flights.LastFlightId + 1;
            // The fleet moves at its slowest unit's speed. Min throws on an empty ship list, and
            // First throws if a unit id is missing from GameParams.Units, so callers must pass a
            // non-empty list of known units.
            var minSpeedUnit = selectedShips.Min(q=>GameParams.Instance.Units.First(a=>a.Id == q.Id).Speed);
            // Estimated duration is distance times GlobalDistanceCoef divided by speed, truncated
            // to whole seconds and raised to FlightMinTimeS. For example, distance 10, coefficient
            // 100 and speed 50 give 20 s; with a minimum of 30, the placeholder lasts 30 s.
            var flightTimeS = homePlanetId.GetDistanceTo(targetPlanetId) * (double)GameParams.Instance.GlobalDistanceCoef / minSpeedUnit;
            var localFlighTimeS = Math.Max(GameParams.Instance.FlightMinTimeS, (int)flightTimeS);
            // PurgeAllCommands means a failure here also drops any commands queued after this one.
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.PurgeAllCommands,
                result =>
                {
                    if (result.Result == ResultCode.Success)
                    {
                        FleetLineController.IsDirty = true;
                    }
                    else
                    {
                        // The server reports that the target is gone while the local galaxy still
                        // holds an NpcStation there, so the stale station is removed locally.
                        if ((result.ErrorCode == ErrorCode.Galaxy_EntityNull) && (GameClient.Instance.UserGalaxy.GetEntity(targetPlanetId) is NpcStation))
                        {
                            GameClient.Instance.UserGalaxy.RemoveNpcStation(targetPlanetId);
                        }
                        // Safe-zone rejections mean the client's view of zone state disagrees with
                        // the server's, so a full resync is forced before the error is shown.
                        if ( result.ErrorCode == ErrorCode.PlayerIsInSafeZone || result.ErrorCode == ErrorCode.TargetIsInSafeZone)
                        {
                            GameClient.Instance.ForceResync();
                        }
                        ShowErrorMessage(result.ErrorCode);
                    }
                },
                new FlightFakeProvider(missionType, futureFlightId, currentTime, homePlanetId, targetPlanetId, selectedShips.Sum(x=>x.Count), localFlighTimeS));
        }
        
        /// <summary>
        /// Sends a probe on a GeneralEspionage mission. It differs from SendFleetFlight in using
        /// the global ProbeSpeed and passing a unit count of 0 to the placeholder. On failure it
        /// uses CommandFailBehaviour.Inform instead of purging the queue.
        /// </summary>
        public void SendEspionagePlainFlight(PlanetId homePlanetId, PlanetId targetPlanetId)
        {
            var currentTime = SharedTime.Instance.Now;

            var cmd = new SendPlainFlightCmd()
            {
                Mission = FlightMissionType.GeneralEspionage,
                TargetPlanet = targetPlanetId,
                StartTime = currentTime
            };

            var gameParams = GameParams.Instance;
            var flightTimeS = homePlanetId.GetDistanceTo(targetPlanetId) * (double)gameParams.GlobalDistanceCoef / gameParams.ProbeSpeed;
            var localFlightTimeS = Math.Max(gameParams.FlightMinTimeS, (int)flightTimeS);

            var futureFlightId = GameClient.Instance.User.Flights.LastFlightId + 1;
            // Three outcomes are handled. Success marks the fleet lines dirty. Failed shows the
            // error and drops a vanished NPC station. Any other result code is logged silently as
            // a flights desync and triggers a resync, without a dialog.
            GameClient.Instance.Commander.EnqueueCommand(cmd, CommandFailBehaviour.Inform, (result) =>
                {
                    if (result.Result == ResultCode.Success)
                    {
                        FleetLineController.IsDirty = true;
                    }
                    else if (result.Result == ResultCode.Failed)
                    {
                        var userGameClient = GameClient.Instance;
                        if (result.ErrorCode == ErrorCode.Galaxy_EntityNull && userGameClient.UserGalaxy.GetEntity(targetPlanetId) is NpcStation)
                        {
                            userGameClient.UserGalaxy.RemoveNpcStation(targetPlanetId);
                        }

                        ShowErrorMessage(result.ErrorCode);
                    }
                    else
                    {
                        GameError.Silent(GameErrorType.FlightsUnsync, "Espionage", "Espionage failed: " + result.Message);
                        GameClient.Instance.ForceResync();
                    }
                },
                new FlightFakeProvider(FlightMissionType.GeneralEspionage, futureFlightId, currentTime, homePlanetId, targetPlanetId, 0, localFlightTimeS));
        }

        /// <summary>
        /// Maps an error code to a localized title and message and shows a single-button OK dialog.
        /// Codes not listed fall to the default, which reuses the TargetPowerIsNotInRange title
        /// with the generic mission-unavailable text.
        /// </summary>
        private void ShowErrorMessage(ErrorCode code)
        {
            string title;
            string message;
            switch (code)
            {
                case ErrorCode.Galaxy_EntityNull:
                    title = NLocaleSystem.GetString("MessageDialog_FleetSendScreen_NoEntity_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FleetSendScreen_NoEntity");
                    break;
                case ErrorCode.Flight_FleetCountLimitReached:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_FleetLimitReached_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_FleetLimitReached");
                    break;
                case ErrorCode.Flight_SpyLimitReached:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_SpyLimitReached_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_SpyLimitReached");
                    break;
                case ErrorCode.Flight_TargetCannotBeAttacked:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetCannotBeAttacked_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetCannotBeAttacked");
                    break;
                case ErrorCode.Flight_InappropriateUnits:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_InappropriateUnits_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_InappropriateUnits");
                    break;
                case ErrorCode.Flight_TargetIsUnderShield:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetIsUnderShield_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetIsUnderShield");
                    break;
                case ErrorCode.Flight_TargetPowerIsNotInRange:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetPowerIsNotInRange_Title");
                    message = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetPowerIsNotInRange");
                    break;
                default:
                    title = NLocaleSystem.GetString("MessageDialog_FlightSender_TargetPowerIsNotInRange_Title");
                    message = NLocaleSystem.GetString("NFleetSendScreen_MissionUnavailableMessage");
                    break;
            }
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                new MessageDialogParameters(title, message, NLocaleSystem.GetString("Common_OkBtn"))
            );
        }

        /// <summary>
        /// Entry point for a send. The branches are exclusive. An empty selection is refused
        /// outright. A valid prediction whose Losses exceed 70, on a target that is not a
        /// GalaxyPlanet, needs a yes/no confirmation that continues in OnDialogFinished. Everything
        /// else goes straight to the warp-slot check.
        /// </summary>
        public void StartSendFlightFlow(FlightSendRequest request)
        {
            if (request.SelectedShips.Units.Count <= 0)
            {
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message,
                    new MessageDialogParameters(NLocaleSystem.GetString("MessageDialog_FleetSendScreen_ZeroUnit_Title"),
                        NLocaleSystem.GetString("MessageDialog_FleetSendScreen_ZeroUnit"),
                        NLocaleSystem.GetString("Common_OkBtn")),
                    result => { });
                // Canceled is reported immediately, without waiting for the player to close the
                // message dialog.
                request.Canceled();
            }
            else if (request.Prediction.Valid && request.Prediction.Losses > 70 &&
                     !(request.EntityTarget is GalaxyPlanet))
            {
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
                    new YesNoDialogParameters(
                        NLocaleSystem.GetString("MessageDialog_FleetSendScreen_TooLowEfficiency_Title"),
                        NLocaleSystem.GetString("MessageDialog_FleetSendScreen_TooLowEfficiency"),
                        NLocaleSystem.GetString("SendFleetScreen_SendAnyway"),
                        NLocaleSystem.GetString("N_Cancel")),
                    result => { OnDialogFinished(result, request); }
                );
            }
            else
            {
                // When CanWarp returns false, the request is neither performed nor canceled here.
                // The warp dialog it opened decides what happens next.
                if (CanWarp(request))
                    TrySendFleet(request);
            }
        }

        /// <summary>
        /// Returns false and opens the warp dialog when filled, unused warp slots exist and the
        /// free slots cannot cover every active flight plus the new one. Flights count as active
        /// unless their status is Done. Slot counts are only gathered when the last slot is a
        /// PremiumWarpSlot; otherwise both counts stay 0 and the method returns true.
        /// </summary>
        private bool CanWarp(FlightSendRequest request)
        {
            var user = GameClient.Instance.User;
            bool warpUnlocked = user.Warp.Slots.Count > 0;

            int activeFlights = 0;
            for (int i = 0; i < user.Flights.FlightsCount; i++)
            {
                if (user.Flights.Flights[i].Status != FlightStatusType.Done)
                    activeFlights++;
            }

            int freeSlotCount = 0;
            int freeSlotTWCCount = 0;

            bool freePremiumSlot = false;
            if (warpUnlocked)
            {
                var premiumSlot = user.Warp.Slots[user.Warp.Slots.Count - 1] as PremiumWarpSlot;
                if (premiumSlot != null)
                {
                    // The premium slot's active state also decides whether the dialog text counts
                    // it.
                    freePremiumSlot = premiumSlot.State == WarpSlotState.Active;

                    // считаем свободные слоты
                    for (int index = user.Warp.Slots.Count - 2; index >= 0; index--)
                    {
                        if (user.Warp.Slots[index].Contents.IsFilled && !user.Warp.Slots[index].Contents.IsUsed)
                            break;
                        freeSlotCount++;
                    }

                    // Counts every regular slot that is filled and unused, wherever it sits, with
                    // no early stop.
                    for (int index = user.Warp.Slots.Count - 2; index >= 0; index--)
                    {
                        if (user.Warp.Slots[index].Contents.IsFilled && !user.Warp.Slots[index].Contents.IsUsed)
                            freeSlotTWCCount++;
                    }

                    // An active premium slot that is itself filled and unused blocks the whole
                    // run, so the free count resets to 0 and the filled count grows by one. An
                    // active premium slot in any other state adds one free slot.
                    if (freePremiumSlot)
                    {
                        if (premiumSlot.Contents.IsFilled && !premiumSlot.Contents.IsUsed)
                        {
                            freeSlotCount = 0;
                            freeSlotTWCCount++;
                        }
                        else
                            freeSlotCount++;
                    }
                }
            }

            // Example: four slots with an active, empty premium last; slot 2 not filled; slot 1
            // filled and unused. The free count is 1 (slot 2), plus 1 for the premium slot, so 2.
            // The filled count is 1. With 2 active flights, 3 exceeds 2, so the dialog is shown.
            if (freeSlotTWCCount > 0 && (activeFlights + 1) > freeSlotCount)
            {
                ShowWarpAllDialog(freePremiumSlot, freeSlotCount, activeFlights, request);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The count in the message is the number of warp slots, excluding the last one unless the
        /// premium slot is active. Continue sends the fleet. The middle button opens the warp
        /// complex on the beacons view. A back result, or a result that is not a yes/no result,
        /// does nothing.
        /// </summary>
        private void ShowWarpAllDialog(bool premiumSlotIsUnlocked, int countFreeWarpSlots, int countActiveFlight, FlightSendRequest request)
        {
            var user = GameClient.Instance.User;
            var flightsText = string.Format(NLocaleSystem.GetString("warning_flight_send_no_beacons"), premiumSlotIsUnlocked ? user.Warp.Slots.Count : user.Warp.Slots.Count - 1);
            var dialogParameters = new YesNoDialogParameters(NLocaleSystem.GetString("warning_flight_send_no_beacons_title"),
                flightsText,
                NLocaleSystem.GetString("n_continue"),
                NLocaleSystem.GetString("sendfleetscreen_show_twc"),
                NLocaleSystem.GetString("common_cancel"));
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, dialogParameters, result =>
            {
                var yesNoResult = result as YesNoDialogResult;
                if (yesNoResult == null)
                    return;

                if (yesNoResult.YesClicked)
                {
                    TrySendFleet(request);
                    return;
                }

                if (!yesNoResult.BackClicked)
                    ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons);
            });
        }

        /// <summary>
        /// Same three-way handling as ShowWarpAllDialog, but the alternative button opens the warp
        /// complex on the repair workshop view.
        /// </summary>
        private void ShowMoveToRepairWorkshopDialog(FlightSendRequest request)
        {
            var dialogParameters = new YesNoDialogParameters(NLocaleSystem.GetString("warning_flight_send_no_capacity_title"),
                NLocaleSystem.GetString("warning_flight_send_no_capacity"),
                NLocaleSystem.GetString("warning_flight_send_no_send_fleet"),
                NLocaleSystem.GetString("warning_flight_send_no_goto_repair"));
            MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo, dialogParameters, result =>
            {
                var yesNoResult = result as YesNoDialogResult;
                if (yesNoResult == null)
                    return;

                if (yesNoResult.YesClicked)
                {
                    TrySendFleet(request);
                    return;
                }

                if (!yesNoResult.BackClicked)
                    ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.RepairWorkshop);
            });
        }

        /// <summary>
        /// Sums, over every warp slot, the AM cost the user planet's repair shop charges to move
        /// that slot's units, and narrows the total to uint.
        /// </summary>
        private uint GetFullWarpPrice()
        {
            var user = GameClient.Instance.User;
            return (uint)user.Warp.Slots.Sum(slot => GameClient.Instance.User.Planets.Planet.RepairShopBuilding.GetMoveToRepairShopAMCost(slot.Contents.Units).AM);
        }

        /// <summary>
        /// Continues after the low-efficiency prompt. Only an explicit yes goes on to the warp
        /// check. Any other result, including one that is not a yes/no result, cancels the request.
        /// </summary>
        private void OnDialogFinished(INUIDialogResult result, FlightSendRequest request)
        {
            var yesNoResult = result as YesNoDialogResult;
            if (yesNoResult != null && yesNoResult.YesClicked)
            {
                //check fleet on warp
                if (CanWarp(request))
                    TrySendFleet(request);
            }
            else
            {
                request.Canceled();
            }
        }

        /// <summary>
        /// Reports Performed as soon as the client-side checks pass. On the NPC path this happens
        /// before the server answers the availability query, so a later refusal in NpcCheck does
        /// not turn the request into Canceled.
        /// </summary>
        private void TrySendFleet(FlightSendRequest request)
        {
            var client = GameClient.Instance;
            var player = client.PlanetProvider.UserPlanet;
            var user = client.User;
            // The check and the later send go through GameClient.Instance.FlightsSender rather
            // than this instance. The ship container is converted to UnitInfo lists again for each
            // call.
            if (client.FlightsSender.CanSendFleetFlight(request.MissionType, player, request.EntityTarget.Id, request.SelectedShips.ConvertUnitsToUnitInfos(), request.SpeedFactor, request.Resources))
            {
                // The server is asked whether an NPC target is free only when none of the user's
                // own fleet flights already targets it.
                if (request.EntityTarget.IsNpc && !user.Flights.FleetFlights.Any(x=>x.TargetPlanetId.Equals(request.EntityTarget.Id)))
                {
                    client.Commander.CheckNpcFree(request.EntityTarget.Id, result =>
                    {
                        NpcCheck(result, request);
                    });
                }
                else
                {
                    client.FlightsSender.SendFleetFlight(request.MissionType, player.Id, request.EntityTarget.Id, request.SelectedShips.ConvertUnitsToUnitInfos(), request.SpeedFactor,
                                                         request.Resources);
                }
                request.Performed();
            }
            else
            {
                request.Canceled();
            }
        }

        /// <summary>
        /// result is the server's answer to CheckNpcFree. When it is false, the player must confirm
        /// before the fleet is sent; closing or declining the dialog sends nothing and reports
        /// nothing further to the request.
        /// </summary>
        private void NpcCheck(bool result, FlightSendRequest request)
        {
            var client = GameClient.Instance;
            var player = client.PlanetProvider.UserPlanet;
            if (!result)
            {
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.YesNo,
                    new YesNoDialogParameters(NLocaleSystem.GetString("messagedialog_fleetsendscreen_npcunderattack_title"),
                        string.Format(NLocaleSystem.GetString("messagedialog_fleetsendscreen_npcunderattack"), request.EntityTarget.Name),
                        NLocaleSystem.GetString("SendFleetScreen_SendAnyway"),
                        NLocaleSystem.GetString("N_Cancel")),
                    dialogResult =>
                    {
                        var yesNoResult = dialogResult as YesNoDialogResult;
                        if (yesNoResult == null || !yesNoResult.YesClicked)
                            return;

                        SendFleetFlight(request.MissionType, player.Id, request.EntityTarget.Id,
                            request.SelectedShips.ConvertUnitsToUnitInfos(), request.SpeedFactor,
                            request.Resources);
                    }
                );
            }
            else
            {
                SendFleetFlight(request.MissionType, player.Id, request.EntityTarget.Id,
                    request.SelectedShips.ConvertUnitsToUnitInfos(), request.SpeedFactor,
                    request.Resources);
            }
        }

        /// <summary>
        /// Carries one send attempt's choices, all fixed at construction, through the dialogs and
        /// callbacks of the flow above. It also holds at most one listener that hears the outcome.
        /// </summary>
        public class FlightSendRequest
        {
            private IFlightRequestLitener _listener;

            public FlightSendRequest(FlightMissionType missionType, UnitContainer selectedShips, GalaxyEntity entityTarget, PredictionData prediction, float speedFactor, SA.Shared.Logic.Storable.UserLogic.Resources resources)
            {
                MissionType = missionType;
                SelectedShips = selectedShips;
                EntityTarget = entityTarget;
                Prediction = prediction;
                SpeedFactor = speedFactor;
                Resources = resources;
            }

            public FlightMissionType MissionType { get; private set; }
            public UnitContainer SelectedShips { get; private set; }
            public GalaxyEntity EntityTarget { get; private set; }
            public PredictionData Prediction { get; private set; }
            public float SpeedFactor { get; private set; }
            public SA.Shared.Logic.Storable.UserLogic.Resources Resources { get; private set; }

            /// <summary>
            /// Replaces any previously added listener rather than adding a second one.
            /// </summary>
            public void AddListener(IFlightRequestLitener listener)
            {
                _listener = listener;
            }

            public void RemoveListener()
            {
                _listener = null;
            }

            /// <summary>
            /// Notifies and then detaches the listener, so a later Performed or Canceled on the
            /// same request reaches nobody unless a listener is added again.
            /// </summary>
            public void Performed()
            {
                if (_listener != null)
                    _listener.FlightPerformed();
                RemoveListener();
            }

            public void Canceled()
            {
                if (_listener != null)
                    _listener.FlightCanceled();
                RemoveListener();
            }

            public interface IFlightRequestLitener
            {
                void FlightPerformed();
                void FlightCanceled();
            }

            /// <summary>
            /// Holds only whether a send happened; nothing in this class creates one.
            /// </summary>
            public class Result
            {
                public Result(bool sent)
                {
                    Sent = sent;
                }

                public bool Sent { get; private set; }
            }


        }
    }



}
