/*
 * Adds client reactions to flight warning reports after the shared base handler has processed
 * them. A new warning is ignored once its flight has ended or when the user has no planet.
 * Otherwise an attack mission raises a red popup naming the initiator and the planet, and the
 * flights store is updated. A cancellation is ignored unless the store knows the flight; an attack
 * cancellation shows a blue popup, and then the incoming warnings tracker and the flights store
 * are updated.
 */
using Client.Base;
using Client.Extensions;
using Core;
using QUATELOR.Localization;
using QUATELOR.Popups;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.UserLogic.Reports;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;

namespace Client.Helpers
{
    public sealed class ClientWarningReportHandler : WarningReportHandler
    {
        public ClientWarningReportHandler(User user) : base(user) { }

        public override void Apply(WarningReport warningReport)
        {
            base.Apply(warningReport);

            // A flight whose end time is at or before the shared clock's current time is stale, so
            // it gets neither a popup nor a store update.
            if (warningReport.Flight.TimeFlightEnded <= SharedTime.Instance.Now)
            {
                return;
            }

            UserPlanet planet = User.Planets.Planet;

            if (planet == null)
            {
                return;
            }

            if (warningReport.Flight.Mission == FlightMissionType.Attack)
            {
                string text = NLocaleSystem.GetString("Popup_AttackWarning");
                text = string.Format(text, warningReport.InitiatorParticipant.GetFullName(), planet.Name);

                MainApplication.Instance.UIPopupSystem.CreateRedInfoPopup(text, UIPopupSystem.PopupPriority.Normal);
            }

            GameClient.Instance.FlightsStore.UpdateFlightsInfo(warningReport);
        }

        public override void Apply(WarningCanceledReport warningCanceledReport)
        {
            base.Apply(warningCanceledReport);

            var warningPlanet = User.Planets.Planet;

            if (warningPlanet == null)
            {
                return;
            }

            // Skipping flights the store does not hold keeps the cancel popup and tracker update
            // from firing for flights this client never recorded.
            if (!GameClient.Instance.FlightsStore.HasFlight(warningCanceledReport.CanceledFlight))
            {
                return;
            }

            if (warningCanceledReport.CanceledFlight.Mission == FlightMissionType.Attack)
            {
                string text = NLocaleSystem.GetString("Popup_MissionCanceled");
                text = string.Format(text, warningPlanet.Name);

                MainApplication.Instance.UIPopupSystem.CreateBlueInfoPopup(text);
            }

            User.Context.IncomingFlightsWarnings.OnAttackCanceledWarning(User, warningCanceledReport);

            GameClient.Instance.FlightsStore.UpdateFlightsInfo(warningCanceledReport);
        }
    }
}
