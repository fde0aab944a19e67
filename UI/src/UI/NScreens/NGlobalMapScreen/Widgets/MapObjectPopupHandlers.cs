/*
 * Turns button presses in a galaxy-map object popup into game actions against the entity or flight
 * held in TargetEntity and TargetFlight, which must be set before a handler runs. Mission buttons
 * go through OnEntityMissionClicked, then CanStartMission, then CheckMissionAbility. Each stage
 * stops at its first failed check, and most failures show a system popup. When the checks pass,
 * the handler opens the fleet-send screen. For general espionage it instead sends a direct spy
 * flight or opens the espionage info screen. Teleport and rally run their own checks and show
 * dialogs whose callbacks start the action.
 */
using System.Linq;
using Client.Base;
using Client.Helpers;
using Core;
using JetBrains.Annotations;
using QUATELOR;
using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.ItemParams;
using SA.Shared.Logic.Storable.Planet;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NDialogs.DialogYesNo;
using UI.NScreens.NMessengerScreen.MessengerChat;
using UI.NScreens.NShopScreen;
using UI.NSubScreens.NSpionageInfoSubScreen;
using UnityEngine;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using QUATELOR.Widgets;

namespace UI.NScreens.NGlobalMapScreen.Widgets
{
    public class MapObjectPopupHandlers
    {
        private const string NoviceShieldDisableKey = "MSG_OnNoviceShieldDisable";
        private const string ShieldDisableKey = "MSG_OnShieldDisable";
        private const string OkButtonKey = "Common_OkBtn";
        private const string ToShopButtonKey = "Common_ToShopBtn";
        private const string CancelButtonKey = "Common_Cancel";

        /// <summary>
        /// Lowest MccLevel a rally target planet needs; it is also formatted into the rally failure
        /// message, so with the value 1 a level-0 planet is refused and the message shows 1.
        /// </summary>
        private const int MinMccLevel = 1;

        /// <summary>
        /// Read by every entity handler; CanStartMission returns false when it is null, and the
        /// teleport handler shows its error popup instead.
        /// </summary>
        public GalaxyEntity TargetEntity { get; set; }
        /// <summary>
        /// Used by the return-fleet handler and passed to the espionage info screen as the related
        /// flight.
        /// </summary>
        public IFlight TargetFlight { get; set; }

        #region UI Event handlers

        /// <summary>
        /// Checks run in order. A missing client or target shows the teleport error popup. Any
        /// active flight blocks the move, and so does aggressor status. A missing teleport item
        /// offers the shop instead. Only after all of these is the confirm dialog shown. Returns
        /// true when a dialog or error popup was shown, false when blocked by flights or aggressor
        /// status.
        /// </summary>
        public bool OnTeleportToEntityPressed()
        {
            var client = GameClient.Instance;
            if (client == null || TargetEntity == null)
            {
                return OnSomethingWentWrong("teleport");
            }

            var user = client.User;
            // Even a single flight in the air is enough to block the teleport.
            if (user.Flights.FlightsCount > 0)
            {
                MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(NLocaleSystem.GetString("mapobjectpopup_teleportimpossible_activeflights"));
                return false;
            }

            if (UserHelper.CheckAggressorStatus())
            {
                return false;
            }
            // Looks the item up by the enum name of UniqueItem.Teleport; null means the user holds
            // none, which leads to the shop offer below.
            var teleportItem = user.Inventory.FindItem(UniqueItem.Teleport.ToString());
            if (teleportItem == null)
            {
                MainApplication.Instance.DialogManager.Show(
                    QUATELORDialogType.YesNo,
                    new YesNoDialogParameters(
                        string.Empty,
                        NLocaleSystem.GetString("mapobjectpopup_teleportimpossible_noitem"),
                        NLocaleSystem.GetString(ToShopButtonKey),
                        NLocaleSystem.GetString(CancelButtonKey),
                        string.Empty),
                        dialogResult =>
                        {
                            var yesNoDialogResult = (YesNoDialogResult)dialogResult;
                            if (yesNoDialogResult.YesClicked)
                            {
                                // Opens the shop on the Shop header and Battle category, passing
                                // the Teleport argument.
                                ShowUIScreen.ShowShopScreen(ShopScreenViewParams.HeaderTab.Shop, ShopScreenViewParams.CategoryTab.Battle, "Teleport");
                            }
                        }, null);
                return true;
            }

            MainApplication.Instance.DialogManager.Show(
                QUATELORDialogType.YesNo,
                new YesNoDialogParameters(
                    string.Empty,
                    NLocaleSystem.GetString("mapobjectpopup_teleportdialogue"),
                    NLocaleSystem.GetString(OkButtonKey),
                    NLocaleSystem.GetString(CancelButtonKey),
                    string.Empty),
                    dialogResult =>
                    {
                        var yesNoDialogResult = (YesNoDialogResult)dialogResult;
                        if (yesNoDialogResult.YesClicked)
                        {
                            // The server call is made only after the user confirms; success needs
                            // no handling here, and failure reuses the teleport error popup.
                            client.Commander.TeleportBase(TargetEntity.Id, result =>
                            {
                                if (result.Failure)
                                {
                                    OnSomethingWentWrong("teleport");
                                }
                            });
                        }
                    }, null);
            return true;
        }

        /// <summary>
        /// Each missing prerequisite (client, an available messenger, a target) returns false with
        /// no message; otherwise the entity is wrapped in a LinkMessage and the share sub-screen
        /// opens.
        /// </summary>
        public bool OnShareEntityPressed()
        {
            var client = GameClient.Instance;
            if (client == null)
            {
                return false;
            }
            var messenger = client.ClientMessenger;
            if (!messenger.Available)
            {
                return false;
            }
            if (TargetEntity == null)
            {
                return false;
            }
            LinkMessage msg = new LinkMessage(TargetEntity);
            ShowUIScreen.ShowShareLinkSubScreen(msg);
            return true;
        }

        /// <summary>
        /// Only a concrete Flight can be returned; null and other IFlight types return false
        /// without any message.
        /// </summary>
        public bool OnReturnFleetPressed()
        {
            if (!(TargetFlight is Flight))
            {
                return false;
            }
            Flight flight = TargetFlight as Flight;
            FlightHelper.ReturnFlightClickedHandler(flight);
            return true;
        }

        public bool OnShareFlightPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnShareSpyFlightPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnPlayerProfilePressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnNpcInfoPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnJoinAttackPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        /// <summary>
        /// Starts a conversation with the user that owns TargetEntity, found through its UserId.
        /// </summary>
        public bool OnChatPressed()
        {
            GameClientController client = GameClient.Instance;
            var parameters = client.ConversationsStarter;
            parameters.StartChatByUserId(TargetEntity.UserId);
            return true;
        }

        /// <summary>
        /// Opens the fleet-send screen for an attack directly, without CanStartMission and its
        /// shield, strength and flight-limit checks.
        /// </summary>
        public bool OnTutorialAttackNpcPressed()
        {
            QUATELORSystem.Instance.ShowScreen(
                ScreenType.FleetSend,
                new NFleetSendScreen.NSendFleetScreenParameters(TargetEntity, FlightMissionType.Attack));
            return true;
        }

        public bool OnAttackEntityPressed()
        {
            return OnEntityMissionClicked(FlightMissionType.Attack);
        }

        /// <summary>
        /// Returns true on every path, including a non-planet target or a failed check, so the
        /// result does not say whether the rally screen opened.
        /// </summary>
        public bool OnRallyPressed()
        {
            var target = TargetEntity as GalaxyPlanet;
            if (target == null)
            {
                return true;
            }

            if (!CanStartMission(FlightMissionType.RallyAttack))
            {
                return true;
            }

            // When the rally cannot be joined, a message dialog with the rally header and the
            // already-created text is shown in place of the rally screen.
            if (!RallyHelper.CanJoinRally(target, true))
            {
                string header = NLocaleSystem.GetString("rallyscreen_header");
                string message = NLocaleSystem.GetString("rallyscreen_already_created");
                string okButton = NLocaleSystem.GetString(OkButtonKey);
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, new MessageDialogParameters(
                    header,
                    message,
                    okButton));
                return true;
            }

            RallyHelper.ShowRallyScreen(target);
            return true;
        }

        public bool OnSpyEntityPressed()
        {
            return OnEntityMissionClicked(FlightMissionType.GeneralEspionage);
        }

        public bool OnSpyAnotherPlayersFlightPressed()
        {
            return OnEntityMissionClicked(FlightMissionType.FleetEspionage);
        }

        public bool OnInterceptFlightPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnGoToFlightTargetPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnJoinReinforceCorpMemberPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnReinforceCorpMemberPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnRecallReinforcementsFromCorpMemberPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnSponsorCorpMemberWithResourcesPressed()
        {
            return OnFunctionalityNotImplemented();
        }

        public bool OnEnterBasePressed()
        {
            MainApplication.Instance.GetScene<Game.GameSceneManager>().ActivateLocalMapMode();
            return true;
        }

        public bool OnBuffSelfPressed()
        {
            ShowUIScreen.ShowBoostCategoriesScreen();
            return true;
        }

        #endregion

        #region Handlers

        private void OnFlightMissionClicked(FlightMissionType missionType)
        {
            if (TargetFlight == null)
            {
                return;
            }
        }

        /// <summary>
        /// When the checks pass, general espionage goes to HandleEspionage and every other mission
        /// opens the send-fleet screen for TargetEntity; the result is true whether or not the
        /// checks passed.
        /// </summary>
        private bool OnEntityMissionClicked(FlightMissionType missionType)
        {
            if (CanStartMission(missionType))
            {
                if (missionType == FlightMissionType.GeneralEspionage)
                {
                    HandleEspionage();
                    return true;
                }

                ShowUIScreen.ShowSendFleetScreen(TargetEntity, missionType);
            }

            return true;
        }

        /// <summary>
        /// Order matters: a null target fails first, then CheckMissionAbility with its own popups,
        /// then a shield check on the user's own planet. A player target, an aggressive mission and
        /// any shield on the user's planet together show the shielded-attack dialog and fail; NPC
        /// targets skip this check.
        /// </summary>
        private bool CanStartMission(FlightMissionType missionType)
        {
            if (TargetEntity == null)
            {
                return false;
            }

            if (!CheckMissionAbility(missionType, TargetEntity))
            {
                return false;
            }

            var client = GameClient.Instance;
            // Resolves the user's own planet as a galaxy entity by id to read its shield type; the
            // cast expects a GalaxyPlanet there.
            var planet = (GalaxyPlanet)client.UserGalaxy.GetEntity(client.PlanetProvider.UserPlanet.Id);
            var isAggressiveMission = CheckIfMissionAgressive(missionType);
            if (!TargetEntity.IsNpc && (planet.ShieldType != PlanetShieldType.None) && isAggressiveMission)
            {
                GalaxyEntityHelper.ShowShieldedAttackDialog(missionType, planet.ShieldType, TargetEntity);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Picks the newest espionage report, by TimeCreatedUTC, whose defender id matches the
        /// entity and whose opponent ReportEntityId matches too; null if none match.
        /// </summary>
        private EspionageReport FindLastReport(GalaxyEntity entity)
        {
            var reports = GameClient.Instance.ReportStore.Reports.OfType<EspionageReport>().Where(z => z.GetDefenderInfo().Id == entity.Id);
            return reports.Where(z => z.OpponentParticipant.ReportEntityId == entity.ReportEntityId).OrderByDescending(z => z.TimeCreatedUTC).FirstOrDefault();
        }

        /// <summary>
        /// Only an NPC with no matching report gets a spy flight sent straight from the user's
        /// planet with no screen. A player target, or an NPC that already has a report, opens the
        /// espionage info screen with the target flight and entity instead.
        /// </summary>
        private void HandleEspionage()
        {
            var report = FindLastReport(TargetEntity);
            if (report == null && TargetEntity.IsNpc)
            {
                var client = GameClient.Instance;
                client.FlightsSender.SendEspionagePlainFlight(client.PlanetProvider.UserPlanet.Id, TargetEntity.Id);
            }
            else
            {
                MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.EspionageInfo, new NEspionageInfoSubScreenParameters
                    {
                        Flight = TargetFlight,
                        Entity = TargetEntity
                    }
                );
            }
        }

        /// <summary>
        /// Attack, both espionage types and RallyAttack count as aggressive, and every other type
        /// returns false; CanStartMission uses this to decide whether the user's own shield
        /// matters.
        /// </summary>
        public bool CheckIfMissionAgressive(FlightMissionType mission)
        {
            switch (mission)
            {
                case FlightMissionType.Attack:
                case FlightMissionType.GeneralEspionage:
                case FlightMissionType.FleetEspionage:
                case FlightMissionType.RallyAttack:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Stops at the first failure, showing a popup for most. Spy and attack missions fail on
        /// the target's shield or a strength gap. Rallies also need the target's MCC level.
        /// Non-espionage missions must be under the flight-count limit. Fleet espionage needs the
        /// espionage technology level.
        /// </summary>
        private bool CheckMissionAbility(FlightMissionType mission, GalaxyEntity entity)
        {
            bool isSpyOrSpyAnnoy = mission == FlightMissionType.GeneralEspionage
                                    || mission == FlightMissionType.FleetEspionage;
            bool isAttackOrRally = mission == FlightMissionType.Attack
                                    || mission == FlightMissionType.RallyAttack;
            if (entity != null)
            {
                if (isSpyOrSpyAnnoy || isAttackOrRally)
                {
                    GalaxyEntity.Result result = isSpyOrSpyAnnoy ?
                                                entity.CanBeSpied(GameClient.Instance.User) :
                                                entity.CanBeAttacked(GameClient.Instance.User);
                    // A shield result always fails; planets get a novice-shield or ordinary-shield
                    // message, while other entity kinds fail with no popup.
                    if (result == GalaxyEntity.Result.Shield)
                    {
                        var planet = entity as GalaxyPlanet;
                        if (planet != null)
                        {
                            string message = planet.ShieldType == PlanetShieldType.Novice
                                                ? NLocaleSystem.GetString("MSG_AttackFail_NoviceShield")
                                                : NLocaleSystem.GetString("MSG_AttackFail_Shield");
                            MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(message);
                        }
                        return false;
                    }
                    // Spy missions get their own text for a stronger target, while attack and
                    // rally share one text.
                    if (result == GalaxyEntity.Result.EntityIsStronger)
                    {
                        MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(NLocaleSystem.GetString(isSpyOrSpyAnnoy ? "msg_attackfail_stronguser_spy" : "MSG_AttackFail_StrongUser"));
                        return false;
                    }
                    if (result == GalaxyEntity.Result.EntityIsWeaker)
                    {
                        MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(
                            NLocaleSystem.GetString("MSG_AttackFail_WeakUser"));
                        return false;
                    }
                }
            }

            // Rally targets are treated as planets; one below MinMccLevel fails with that minimum
            // formatted into the message.
            if (mission == FlightMissionType.RallyAttack && !CanStartRally((GalaxyPlanet) entity))
            {
                var msg = string.Format(NLocaleSystem.GetString("msg_attackfail_weakuser_rally"), MinMccLevel);
                MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(msg);
                return false;
            }

            // Espionage missions skip the flight-count limit; any other mission fails when
            // CheckFlightsCountLimit reports failure, and the message names the
            // MissionControlCenter technology.
            if (!isSpyOrSpyAnnoy)
            {
                if (GameClient.Instance.User.Flights.CheckFlightsCountLimit().Failure)
                {
                    var message = NLocaleSystem.GetFormattedString("MSG_OnFlightsLimitReached", CommonUIHelpers.GetTechName("MissionControlCenter"));
                    MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(message);
                    return false;
                }
            }

            // Fleet espionage also needs the espionage technology level; the message names the
            // Espionage technology.
            if (mission == FlightMissionType.FleetEspionage && !GameClient.Instance.User.Technologies.IsFleetEspionageLevelReached())
            {
                var message = NLocaleSystem.GetFormattedString("MSG_OnSpyLevelLow", CommonUIHelpers.GetTechName("Espionage"));
                MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(message);
                return false;
            }

            return true;
        }

        private bool OnFunctionalityNotImplemented()
        {
            MainApplication.Instance.MainVersioning.ShowComingSoon();
            return false;
        }

        /// <summary>
        /// Appends the suffix to a base key and uses that key only when the suffix is non-empty and
        /// the locale has it, else the generic key; for "teleport" the teleport-specific text wins
        /// when present. Returns true so callers can return its result directly.
        /// </summary>
        private bool OnSomethingWentWrong(string relevantTo = null)
        {
            var relevantKey = "сommon_somethingwentwrong_" + relevantTo;
            var isRelevant = !string.IsNullOrEmpty(relevantTo) && NLocaleSystem.HasString(relevantKey);
            var somethingWrongMsg = NLocaleSystem.GetString(isRelevant ? relevantKey : "сommon_somethingwentwrong");
            MainApplication.Instance.UIPopupSystem.CreateSystemInfoPopup(somethingWrongMsg);
            return true;
        }

        /// <summary>
        /// True when MccLevel is at least MinMccLevel; with the value 1, level 1 passes and level 0
        /// fails.
        /// </summary>
        private bool CanStartRally(GalaxyPlanet target)
        {
            return target.MccLevel >= MinMccLevel;
        }

        #endregion
    }
}
