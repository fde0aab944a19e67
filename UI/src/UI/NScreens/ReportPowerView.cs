/*
 * Shows ship and turret power for both sides of a report, driven by ReportPowerViewModel. On
 * activation the warp block and the turret widgets are shown or hidden by the view model's flags,
 * the visible power widgets start their delayed animations, and the tables are repositioned. The
 * warp button forwards to the view model's ShowTwc.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens {
    public class ReportPowerView : ViewExtended<ReportPowerViewModel, ReportViewParams> {
        [SerializeField]
        private GameObject _warpContent;
        [SerializeField]
        private UIButton _warpButton;
        [SerializeField]
        private ReportPowerWidget _userShipsPower;
        [SerializeField]
        private ReportPowerWidget _userTurretsPower;
        [SerializeField]
        private ReportPowerWidget _enemyShipsPower;
        [SerializeField]
        private ReportPowerWidget _enemyTurretsPower;
        [SerializeField]
        private List<UITable> _tables;
        
        protected override void OnActivated(bool instantly) {
            base.OnActivated(instantly);

            _warpContent.SetActive(ViewModel.CanWarpUnits);
            _userTurretsPower.gameObject.SetActive(ViewModel.ShowUserTurrets);
            _enemyTurretsPower.gameObject.SetActive(ViewModel.ShowEnemyTurrets);
            
            // Every widget gets the same delay, so all start animating together.
            const float animationDelay = 0.2f;
            _userShipsPower.Setup(ViewModel.UserShipsPower, animationDelay);
            _enemyShipsPower.Setup(ViewModel.EnemyShipsPower, animationDelay);
            
            // Hidden turret widgets are not set up, so they start no coroutine.
            if (ViewModel.ShowUserTurrets) _userTurretsPower.Setup(ViewModel.UserTurretsPower, animationDelay);
            if (ViewModel.ShowEnemyTurrets) _enemyTurretsPower.Setup(ViewModel.EnemyTurretsPower, animationDelay);
            
            // Toggling objects above changes the layout, so the tables are repositioned last.
            _tables.ForEach(t => t.Reposition());
        }

        private void OnWarpButtonClick() {
            ViewModel.ShowTwc();
        }

        private void Start() {
            // AddIfNotPresent keeps the handler from being added twice.
            _warpButton.onClick.AddIfNotPresent(OnWarpButtonClick);
        }
    }
}
