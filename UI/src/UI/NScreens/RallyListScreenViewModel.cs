using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;

namespace UI.NScreens
{
    public class RallyListScreenViewModel : ViewModelBase<RallyListScreenParams, RallyEventMonitor>
    {
        public event System.Action ScreenModeChanged = delegate { };
        public event System.Action RallyListUpdated = delegate { };
        public event System.Action ReinforceListUpdated = delegate { };

        public JointMissionType CurrentMode { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            CurrentMode = ViewParams.MissionType;
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            Model.RallyCountChanged += OnRallyCountChanged;
            Model.ReinforceCountChanged += OnReinforceCountChanged;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            Model.RallyCountChanged -= OnRallyCountChanged;
            Model.ReinforceCountChanged -= OnReinforceCountChanged;
        }

        public void SwitchMode(JointMissionType mode)
        {
            CurrentMode = mode;
            ScreenModeChanged();
        }

        private void OnRallyCountChanged()
        {
            RallyListUpdated();
        }

        private void OnReinforceCountChanged()
        {
            ReinforceListUpdated();
        }
    }
}
