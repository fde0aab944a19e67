/*
 * Holds the rally model for the screen's target, which is fetched or created on activation,
 * together with the selected enemy side and the side currently shown. SwitchMode raises
 * ScreenModeChanged only when the side actually changes. StartAttack turns the current user's
 * rally fleet into an attack flight request and then cancels the rally. While the model is active,
 * ally slot updates are forwarded as AllyFleetChanged.
 */
using System;
using System.Linq;
using QUATELOR.Common.BaseMVVM;
using Client.Wrappers;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using static SA.Shared.Logic.Modules.UserLogic.Flights.Fleet;
using SA.Shared.Logic.Storable.Reports.Flight.Battle;
using SA.Shared.Logic.Storable.UserLogic;
using UI.NScreens.NFleetSendScreen;

namespace UI.NScreens
{
    public class RallyScreenViewModel : ViewModelBase<RallyScreenParameters>
    {
        public event Action ScreenModeChanged = () => { };
        public event Action AllyFleetChanged = () => { };

        private RallyScreenSide _currentMode;

        public RallyModel Model { get; private set; }
        public RallyUser CurrentUser { get { return RallyProvider.Instance.CurrentUser; } }
        public RallySide SelectedEnemy { get; private set; }
        public GalaxyPlanet Target { get { return Model.Target; } }
        /// <summary>
        /// Only the ally commander who has a fleet may start the rally.
        /// </summary>
        public bool CanStartRally { get { return CurrentUser == Model.Ally.Commander && CurrentUser.HasFleet; } }
        public RallyScreenSide CurrentMode { get { return _currentMode; } }
        public bool ShowControlPanel { get { return Model.MissionType == JointMissionType.Rally; } }

        public void SwitchMode(RallyScreenSide side)
        {
            if (side == _currentMode)
            {
                return;
            }

            _currentMode = side;
            ScreenModeChanged();
        }

        public void StartAttack()
        {
            if (!CanStartRally)
            {
                return;
            }

            // Walks the user's full fleet and keeps each unit that the rally fleet lists with a
            // positive count. The rally count is used, not the full-fleet count. For example, if
            // the rally fleet lists unit A with 5, the result is a Unit built from A's params with
            // count 5. A unit with count 0, or one missing from the rally fleet, is dropped.
            var full = GameClient.Instance.UserProvider.Fleet;
            var unitContainer = full.FullFleet;

            var units = new System.Collections.Generic.List<Unit>();

            foreach (var unit in unitContainer.Units)
            {
                if (unit == null)
                {
                    continue;
                }

                var flightUnit = CurrentUser.Fleet.Any(u => u.Id == unit.Id);
                if (flightUnit)
                {
                    // If the rally fleet lists the same Id twice, First takes the count of the
                    // earlier entry.
                    int totalCount = CurrentUser.Fleet.First(u => u.Id == unit.Id).Count;
                    if (totalCount > 0)
                    {
                        units.Add(new Unit(unit.Params, totalCount));
                    }
                }
            }

            var container = new UnitContainer(units);
            var prediction = new PredictionData(new BattleReport(), 0);

            var request = new ClientFlightsSender.FlightSendRequest(FlightMissionType.Attack, container, Model.Target, prediction, 1, Resources.Empty);
            GameClient.Instance.FlightsSender.StartSendFlightFlow(request);

            // The rally is cancelled once the flight flow has been started.
            CancelRally();
        }

        public void CancelRally()
        {
            RallyHelper.CancelRally(Model);
        }

        public void SelectEnemy(RallySide enemy)
        {
            SelectedEnemy = enemy;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // An existing rally for the target is reused, and a new one is created only when none
            // exists.
            Model = RallyHelper.GetRally(ViewParams.Target) ?? RallyHelper.CreateRally(ViewParams.Target);
            Model.Ally.SlotsUpdated += OnAllySlotsUpdated;

            // The first enemy side becomes selected, or null when there are none.
            SelectEnemy(Model.Enemies.Count > 0 ? Model.Enemies[0] : null);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // Unsubscribes from the same Model it subscribed to in OnActivated. Model itself is
            // kept.
            Model.Ally.SlotsUpdated -= OnAllySlotsUpdated;
        }

        private void OnAllySlotsUpdated()
        {
            AllyFleetChanged();
        }
    }
}
