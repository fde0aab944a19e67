/*
 * Decides what the report power view shows. On each activation all flags start false; for battle
 * reports exactly one side's turrets are shown, picked by IsAttacker, and warping units is offered
 * only when the player has a warp beacon, IsAttacker is true and some of the player's ships were
 * damaged. ShowTwc opens the warp beacons screen when a warp beacon building is found on the
 * current planet, and otherwise shows a message dialog.
 */
using System.Linq;
using Core;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Localization;
using QUATELOR.Deprecated.Dialogs;
using SA.Shared.Logic.Parameters.GameParameters;
using static SA.Shared.Logic.Parameters.GameParameters.BuildingParams;
using UI.Helpers;
using UI.NDialogs.DialogMessage;
using UI.NScreens.NWarpComplexScreen.Views;

namespace UI.NScreens {
    public class ReportPowerViewModel : ViewModelBase<ReportViewParams> {
        public ReportUnitsPower UserShipsPower => ReportInfo.UserShipsPower;
        public ReportUnitsPower UserTurretsPower => ReportInfo.UserTurretsPower;
        public ReportUnitsPower EnemyShipsPower => ReportInfo.EnemyShipsPower;
        public ReportUnitsPower EnemyTurretsPower => ReportInfo.EnemyTurretsPower;
        public bool IsAttacker => ViewParams.ReportInfo.IsAttacker;
        public bool ShowUserTurrets { get; private set; }
        public bool ShowEnemyTurrets { get; private set; }
        public bool CanWarpUnits { get; private set; }
        private ReportViewInfo ReportInfo => ViewParams.ReportInfo;

        public void ShowTwc() {
            var planet = GameClient.Instance.User.Planets.Planet;
            // Takes the first building whose params have the warp beacon specialization; a null
            // planet also leaves the result null and leads to the dialog.
            var warpBeacon = planet?.Buildings.Select(kvp => kvp.Value).FirstOrDefault(u => u.Params.Specialization == BuildingParams.SpecializationType.WarpBeacon);

            if (warpBeacon != null) {
                ShowUIScreen.ShowTwcScreen(WarpComplexScreenView.ViewComposition.WarpBeacons);
            } else {
                var dialogParams = new MessageDialogParameters(NLocaleSystem.GetString("N_Report_Dlg_OnTWC_Title"), NLocaleSystem.GetString("N_Report_Dlg_OnTWC_Text"), NLocaleSystem.GetString("Common_OkBtn"));
                MainApplication.Instance.DialogManager.Show(QUATELORDialogType.Message, dialogParams);
            }
        }

        protected override void OnActivated() {
            base.OnActivated();
            
            // For non-battle reports turrets and warp stay hidden, as all flags are reset to false
            // here.
            ShowUserTurrets = false;
            ShowEnemyTurrets = false;
            CanWarpUnits = false;
            if (!ViewParams.ReportInfo.IsBattleReport) return;

            // The two flags are always opposite for battle reports, so only one turret widget
            // shows.
            ShowUserTurrets = !IsAttacker;
            ShowEnemyTurrets = IsAttacker;
            
            SetWarpStatus();
        }

        private void SetWarpStatus() {
            // The null-conditional chain lets a missing user, planet or module count as no warp
            // beacon.
            var warpBeacon = GameClient.Instance.User?.Planets?.Planet?.BuildingsModule
                ?.GetBuilding(BuildingParams.SpecializationType.WarpBeacon);

            var hasDamaged = UserShipsPower.Damaged > 0;
            // All three conditions must hold; damage on the player's ships alone is not enough.
            CanWarpUnits = warpBeacon != null && IsAttacker && hasDamaged;
        }
    }
}
