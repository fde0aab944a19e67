/*
 * Sub-screen that shows what is known about a galaxy entity before spying on it. It shows the
 * owner, the corporation tag, power, resources and the age of the latest espionage report, plus
 * the cost and flight time of a new probe. ActivateContents finds the newest matching report,
 * wires the buttons and a periodic timer, then fills the widgets in ValidateUI; ScreenHideStarted
 * undoes that wiring. The report stays fixed for the whole visit, so the timer label counts up
 * from that report's creation time. Sending compares the planet's resources with the espionage
 * cost before it launches the flight and goes back.
 */
using System;
using System.Linq;
using Core;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using QUATELOR.Screens;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Espionage;
using UI.Helpers;
using UI.NScreens.NReportScreen;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NSubScreens.NSpionageInfoSubScreen
{
    public class NEspionageInfoSubScreen : QUATELORSubScreen
    {
        [SerializeField] private QUATELOR.Widgets.Labels.NLabel LabelUserName;
        [SerializeField] private QUATELOR.Widgets.Labels.NLabel LabelCorporationName;
        [SerializeField] private QUATELOR.Widgets.Labels.NLabel LabelDescription;
        [SerializeField] private QUATELOR.Widgets.Labels.NLabel LabelTimer;
        [SerializeField] private QUATELOR.Widgets.Labels.NLabel LabelNoReport;
        [SerializeField] private UIButton ButtonClose;
        [SerializeField] private UIButton ButtonLastReport;
        [SerializeField] private QUATELOR.Widgets.Buttons.NValueButton ButtonSendSpy;
        [SerializeField] private NWidgetCommonResources WidgetResources;
        [SerializeField] private NWidgetPowerVolume WidgetPower;
        [SerializeField] private NWidgetPowerVolume WidgetFlightTime;
        
        private NEspionageInfoSubScreenParameters _screenParameters;
        /// <summary>
        /// Newest espionage report for the entity, or null when there is none. It is set once per
        /// activation.
        /// </summary>
        private EspionageReport _report;
        
        public override ScreenType ScreenType
        {
            get { return ScreenType.EspionageInfo; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            // The "as" cast yields null for other parameter types, and the next line would then
            // throw on Entity.
            _screenParameters = parameters as NEspionageInfoSubScreenParameters;
            _report = FindLastReport(_screenParameters.Entity);

            ButtonSendSpy.onClick.AddIfNotPresent(ButtonSendPressed);
            ButtonLastReport.onClick.AddIfNotPresent(ButtonOpenLastReportPressed);
            // TimeUpdate runs on each tick of the discrete resource update and refreshes the age
            // of the report.
            GameClient.Instance.DiscreteUpdateResourcesSystem.Subscribe(TimeUpdate);
            // Stays hidden until ValidateUI decides whether a report exists.
            LabelTimer.gameObject.SetActive(false);
            ValidateUI();
        }

        private void TimeUpdate()
        {
            // With no report the label stays hidden and untouched. Otherwise the age is now minus
            // the report's UTC creation time; a report made 90 minutes ago gives a 90-minute span.
            bool reportActual = _report != null;

            if (reportActual)
            {
                TimeSpan timeFromReport = SharedTime.Instance.Now - _report.TimeCreatedUTC;
                LabelTimer.text = CommonUIHelpers.TimeToString(timeFromReport, NFormatHelperEnums.ValueFormatTime.Default);
            }
        }

        protected override void ScreenHideStarted()
        {
            base.ScreenHideStarted();

            ButtonSendSpy.onClick.RemoveIfPresent(ButtonSendPressed);
            ButtonLastReport.onClick.RemoveIfPresent(ButtonOpenLastReportPressed);
            GameClient.Instance.DiscreteUpdateResourcesSystem.Unsubscribe(TimeUpdate);
        }

        private void ValidateUI()
        {
            var isReportAvailable = _report != null;
            LabelUserName.text = GetEntityName();
            // The tag is read from the GalaxyPlanet view of the entity and wrapped in braces by
            // the helper.
            if (_screenParameters.Entity.IsInCorporation)
            {
                var galaxyPlanet = _screenParameters.Entity as GalaxyPlanet;
                LabelCorporationName.text = CorporationsUIHelper.PrepareTagWithBraces(galaxyPlanet.CorporationTag);
            }
			
            LabelCorporationName.gameObject.SetActive(_screenParameters.Entity.IsInCorporation);
            LabelTimer.gameObject.SetActive(isReportAvailable);
            LabelNoReport.gameObject.SetActive(!isReportAvailable);
            ButtonLastReport.gameObject.SetActive(isReportAvailable);

            WidgetPower.gameObject.SetActive(isReportAvailable);
            // The power value is set whether or not the widget is shown.
            WidgetPower.SetupLongValue(_screenParameters.Entity.UserPower);

            LabelDescription.text =
                NLocaleSystem.GetString(_screenParameters.Entity.IsNpc
                    ? "espionage_subscreen_npc_description"
                    : "espionage_subscreen_description");

            // The resources widget shows the report's resources, so it appears only when a report
            // exists.
            WidgetResources.gameObject.SetActive(isReportAvailable);
            if (isReportAvailable)
            {
                WidgetResources.UpdateResources(_report.Resources, true);
            }

            // The button text depends on whether a previous report exists.
            ButtonSendSpy.SetStringId(isReportAvailable
                ? "espionage_subscreen_send"
                : "sendfleetscreen_btnpredictionsend");

            // Only the AM part of the cost is displayed, while IsEnoughResourcesToSpy compares the
            // full cost.
            ButtonSendSpy.ValueLabel.text = GetSpyCost().AM.ToString();
            
            // The flight time runs from the user's current planet to the target and uses the same
            // formatter as the timer.
            var flightTime = FlightUtilities
                .CalculatePlainFlightTime(GameClient.Instance.PlanetProvider.UserPlanet.Id, _screenParameters.Entity.Id);
            WidgetFlightTime.SetupTextValue(CommonUIHelpers.TimeToString(flightTime, NFormatHelperEnums.ValueFormatTime.Default));
        }

        /// <summary>
        /// Returns the entity's UserName for NPC and player entities alike.
        /// </summary>
        private string GetEntityName()
        {
            string entityName = _screenParameters.Entity.UserName;
            if (_screenParameters.Entity.IsNpc)
            {
            }

            return entityName;
        }

        private void ButtonOpenLastReportPressed()
        {
            QUATELORSystem.Instance.Back();
            // Leaves this sub-screen, then opens the report screen for the report found on
            // activation.
            MainApplication.Instance.QUATELORSystem.ShowScreen(ScreenType.Report, new NReportScreenParameters(-1, _report, false));
        }

        private void ButtonSendPressed()
        {
            // With too few resources a popup appears and the screen stays open. Otherwise the
            // flight starts from the user planet and the screen goes back.
            if (!IsEnoughResourcesToSpy())
            {
                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup("You have no resources for spying!!!!");
                return;
            }
            GameClient.Instance.FlightsSender.SendEspionagePlainFlight(GameClient.Instance.PlanetProvider.UserPlanet.Id,
                _screenParameters.Entity.Id);
            QUATELORSystem.Instance.Back();
        }

        private SA.Shared.Logic.Storable.UserLogic.Resources GetSpyCost()
        {
            return GameClient.Instance.User.Flights.GetEspionageCost(_screenParameters.Entity.Id);
        }

        private bool IsEnoughResourcesToSpy()
        {
            SA.Shared.Logic.Storable.UserLogic.Resources requiredResources = GetSpyCost();
            UserPlanet userPlanet = GameClient.Instance.User.Planets.Planet;

            // The planet counts as able to pay when IsLess reports its resources as not less than
            // the cost.
            return !userPlanet.Resources.IsLess(requiredResources, true);
        }

        /// <summary>
        /// Keeps the espionage reports whose defender Id matches the entity and whose opponent
        /// ReportEntityId also matches, then takes the newest by creation time. Returns null when
        /// none match.
        /// </summary>
        private EspionageReport FindLastReport(GalaxyEntity entity)
        {
            var espionageReports = GameClient.Instance.ReportStore.Reports.OfType<EspionageReport>().Where(report => report.GetDefenderInfo().Id == entity.Id);
            var foundReport = espionageReports
                .Where(report => report.OpponentParticipant.ReportEntityId == entity.ReportEntityId)
                .OrderByDescending(report => report.TimeCreatedUTC)
                .FirstOrDefault();
            return foundReport;
        }
    }
}
