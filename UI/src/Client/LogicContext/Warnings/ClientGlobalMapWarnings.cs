/*
 * Client reactions to global-map events raised by the shared logic: each override runs the base
 * handler first, then shows popups, updates client state or raises events for UI listeners.
 * Reports become localized popups through NLocaleSystem keys, most of them filled with a
 * participant's full name, and coloured by outcome. Battles may update a planet's last-defeated
 * time, publish the planet update event, and show a result popup that can be delayed, plus
 * DefenseEvent. Flight starts and arrivals are forwarded to events, and returned flights are
 * removed from the client's flight store.
 */
using System;
using Client.Extensions;
using Core;
using QUATELOR.Common.Deprecated;
using QUATELOR.Localization;
using QUATELOR.Popups;
using UI.NScreens.NGlobalMapScreen.Entities;
using SA.Shared.Client.Context;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable;
using SA.Shared.Logic.Storable.Reports.Flight;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.Reports.Flight.Transport;
using UnityEngine;

namespace Client.LogicContext.Warnings
{
    public class ClientGlobalMapWarnings : BaseGlobalMapWarnings
    {
        /// <summary>
        /// Unlike the two flight events, DefenseEvent has no default handler, so it is null without
        /// subscribers and is raised with a null-conditional call.
        /// </summary>
        public event Action DefenseEvent;
        /// <summary>
        /// Empty default handlers let Invoke run without a null check.
        /// </summary>
        public event Action<User, Flight> FlightToTargetStartEvent = (user, flight) => { return; };
        public event Action<User, Flight> FlightToTargetDoneEvent = (user, flight) => { return; };

        public override void OnEspionageHistory(EspionageReport espionageReport, bool victory)
        {
            base.OnEspionageHistory(espionageReport, victory);
        }

        /// <summary>
        /// Refreshes only the label of this planet, and only when the global map is open and the
        /// label exists.
        /// </summary>
        public override void OnShieldDeactivated(GalaxyPlanet planet)
        {
            base.OnShieldDeactivated(planet);

            var globalMap = MainApplication.Instance.GetGameMode<Game.GlobalMode.GlobalMapGameMode>();
            if (globalMap != null)
            {
                // Labels are looked up by planet id; a planet with no label returns null and is
                // skipped.
                var label = globalMap.ModeModel.ModeController.LabelsVisibilityController.GetLabel(planet.Id);
                if (label != null)
                {
                    label.RefreshUIValues(planet);
                }
            }
        }

        public override void OnDefend(DefenderEspionageReport defenderReport)
        {
            base.OnDefend(defenderReport);

            // The localized text takes the spy's full name as its placeholder and is shown red,
            // since the user's side was spied on.
            var longMessage = NLocaleSystem.GetString("Popup_EspionageEnemySuccessfull");
            longMessage = string.Format(longMessage, defenderReport.InitiatorParticipantInfo.GetFullName());

            MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(longMessage);
        }

        /// <summary>
        /// On defeat against a player, the planet's last-defeated time is set from the report so
        /// the client view matches; planets not found in the galaxy are skipped.
        /// </summary>
        public override void OnAttack(BattleReport battleReport)
        {
            base.OnAttack(battleReport);

            // Victories and other results skip both the timestamp update and the planet update
            // event.
            if (battleReport.Result == BattleReport.ResultType.Defeat)
            {
                var opponent = battleReport.Defender;
                if (opponent.Type == BattleReport.OpponentType.Player)
                {
                    var client = GameClient.Instance;
                    // The as cast also yields null when the id resolves to an entity that is not a
                    // GalaxyPlanet, and the null-conditional call then skips it.
                    var planet = client.UserGalaxy.GetEntity(opponent.PlanetId) as GalaxyPlanet;
                    planet?.UpdateLastDefeatedTimeStamp(battleReport.TimeCreatedUTC);
                }

                // Planet listeners are told on every defeat, including non-player defenders.
                MainApplication.Instance.UpdatePlanetEvent.Publish();
            }

        }

        public override void OnBattleHistory(BattleReport battleReport)
        {
            base.OnBattleHistory(battleReport);

            // The user is the attacker when the report's attacker user id equals the current
            // user's id; otherwise the user was the defender.
            var isUserAttacker = battleReport.Attacker.UserId == GameClient.Instance.User.Id;
            var delay = 0f;
            // A delay applies when the user was defended against, or attacked a player, and only
            // while on the global map; attacks on non-player targets show at once.
            if ((isUserAttacker && battleReport.Defender.Type == BattleReport.OpponentType.Player) || !isUserAttacker)
            {
                if (Game.GameSceneManager.CurrentGameModeType == Game.Common.Modes.GameModeType.GlobalMap)
                {
                    // For example, the user attacks a player while on the global map: the delay is
                    // BattlePlayerPopupDelaysS. The user attacks a non-player target: the delay
                    // stays 0. The user is attacked while in any other mode: the delay also stays
                    // 0.
                    delay = SA.Shared.Client.ClientGameParams.Instance.BattlePlayerPopupDelaysS;
                }
            }

            // The result popup is created for every battle report; only its delay depends on the
            // case above.
            MainApplication.Instance.UIPopupSystem.CreateBattleResultPopup(battleReport, delay);

            // DefenseEvent fires only when the user was not the attacker.
            if (!isUserAttacker)
            {
                DefenseEvent?.Invoke();
            }
        }

        public override void OnColonization(TransportReport report)
        {
            base.OnColonization(report);
            
            // The report's Success flag picks both the localization key and, below, the popup
            // colour.
            var longMessage = report.Success
                ? NLocaleSystem.GetString("Popup_ColonizationSuccessful")
                : NLocaleSystem.GetString("Popup_ColonizationFailed");

            // The localized text takes the opponent's full name as its placeholder; success shows
            // green, failure red.
            longMessage = string.Format(longMessage, report.OpponentParticipant.GetFullName());

            if (report.Success)
            {
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(longMessage);
            }
            else
            {
                MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(longMessage);
            }
        }

        public override void OnRedeployment(TransportReport report)
        {
            base.OnRedeployment(report);

            // Follows the same pattern as colonization: the success or failure key, the opponent's
            // full name as placeholder, then a green or red popup.
            var longMessage = report.Success
                ? NLocaleSystem.GetString("Popup_RedeploymentSuccessfull")
                : NLocaleSystem.GetString("Popup_RedeploymentFailed");

            longMessage = string.Format(longMessage, report.OpponentParticipant.GetFullName());

            if (report.Success)
            {
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(longMessage);
            }
            else
            {
                MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(longMessage);
            }
        }

        public override void OnTransport(TransportReport report)
        {
            base.OnTransport(report);

            // Transport uses the same key choice, formatting and colour rule as colonization and
            // redeployment.
            var longMessage = report.Success
                ? NLocaleSystem.GetString("Popup_TransportSuccessful")
                : NLocaleSystem.GetString("Popup_TransportFailed");

            longMessage = string.Format(longMessage, report.OpponentParticipant.GetFullName());

            if (report.Success)
            {
                MainApplication.Instance.UIPopupSystem.CreateGreenInfoPopup(longMessage);
            }
            else
            {
                MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(longMessage);
            }
        }

        public override void OnMissionImpossible(MissionImpossibleReport report)
        {
            base.OnMissionImpossible(report);

            // Codes without a case keep the message empty, so no popup is shown.
            var message = string.Empty;
            // Only NoTarget, BadTarget and TargetDestroyed have localized texts here.
            switch (report.ErrorCode)
            {
                case MissionImpossibleCode.NoTarget:
                    message = NLocaleSystem.GetString("popup_missionimpossible_notarget");
                    break;
                case MissionImpossibleCode.BadTarget:
                    message = NLocaleSystem.GetString("popup_missionimpossible_targetinvalid");
                    break;
                case MissionImpossibleCode.TargetDestroyed:
                    message = NLocaleSystem.GetString("popup_missionimpossible_targetdestroyed");
                    break;
            }

            // If a localization lookup returns null or an empty string, no popup is shown either.
            if (!string.IsNullOrEmpty(message))
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(message);
            }
        }

        public override void OnFlightReturn(User user, Flight flight)
        {
            base.OnFlightReturn(user, flight);
            // The returned flight is dropped from the client's own flight store after base
            // handling.
            GameClient.Instance.FlightsStore.RemoveOwnFlight(flight);
        }

        public override void OnFlightToTargetStart(User user, Flight flight)
        {
            base.OnFlightToTargetStart(user, flight);
            // Listeners are called only after the base handler returns; because of the empty
            // default handler, this works with no subscribers.
            FlightToTargetStartEvent.Invoke(user, flight);
        }

        public override void OnFlightToTargetDone(User user, Flight flight)
        {
            base.OnFlightToTargetDone(user, flight);
            // Mirrors the start event: base handling first, then every subscriber receives the
            // same user and flight.
            FlightToTargetDoneEvent.Invoke(user, flight);
        }
    }
}
