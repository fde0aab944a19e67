/*
 * Draws one process label over a building: a progress bar with remaining-time text, a production
 * icon and three visual-state groups (colour, icon, process), all chosen from the view model's
 * timeline state. On setup it applies the state instantly and fills the bar. After that it reacts
 * to view-model events: time ticks update the label and can switch it into the free state once,
 * progress ticks move the bar, and completion or an applied process re-evaluates the state with an
 * animated transition. The free button either requests a free speed-up or forwards the click to
 * the view model.
 */
using System;
using QUATELOR.Common.BaseMVVM;
using VSM.Scripts;
using DG.Tweening;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using Core.Utilities.Extensions;
using QUATELOR;
using SA.Shared.Logic.Parameters.GameParameters;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using UnityEngine;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelineView : ViewBase<
        LocalModeTimelineViewModel,
        LocalModeTimelineViewParams >
    {
        /// <summary>
        /// Filled in OnInitialized with every UIWidget under this object. The pool indexes its
        /// stored default depths by position in this array, so every instance must yield the same
        /// widgets in the same order.
        /// </summary>
        public UIWidget[] Widgets;

        [Space(10)][SerializeField] private Transform _trailMarker;
        [SerializeField] private UISprite _productionIcon;
        [SerializeField] private NProgressBar _progressBar;        
        [SerializeField] private NBaseButton _buttonFree;

        [SerializeField] private ViewStateControllerBuildingLabel _vsm;

        /// <summary>
        /// Duration of animated state switches; RefreshState(true) passes 0 instead.
        /// </summary>
        [SerializeField] private float _stateChangeTime = 0.35f;
        [SerializeField] private Ease _stateChangeEase = Ease.OutQuint;

        /// <summary>
        /// Set once TimlineTimeChanged has switched the label into the free state, so that switch
        /// runs only once; RefreshState clears it.
        /// </summary>
        private bool _switchFreeMode;
        private bool stop;

        protected override void OnInitialized()
        {
            // Includes inactive children, so widgets hidden in the current state still get depths
            // from the pool.
            Widgets = GetComponentsInChildren<UIWidget>(true);   
        }

        protected override void OnActivated(bool instantly)
        {
        }

        protected override void OnSetup(bool instantSetup)
        {
            // Switches states with zero duration, so the label shows its current state at once
            // when set up.
            RefreshState(true);
            RefreshProgressBarTime();
            RefreshProgressBarProgress();
        }

        protected override void Subscribe()
        {
            ViewModel.OnTimelineTimeChanged += TimlineTimeChanged;
            ViewModel.OnTimelineProgressChanged += TimelineProgressChanged;
            ViewModel.OnTimelineCompleted += TimelineCompleted;
            
            ViewModel.OnResearchApplySent += ResearchApplySent;
            ViewModel.OnProductionApplySent += ProductionApplySent;
            ViewModel.OnRepairApplySent += RepairApplySent;

            ViewModel.OnProcessApplied += ProcessApplied;

            // Skips wiring when the button or its click list is missing; Unsubscribe applies the
            // same guard.
            if (_buttonFree != null && _buttonFree.onClick != null)
                _buttonFree.onClick.AddIfNotPresent(ButtonClicked);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnTimelineTimeChanged -= TimlineTimeChanged;
            ViewModel.OnTimelineProgressChanged -= TimelineProgressChanged;
            ViewModel.OnTimelineCompleted -= TimelineCompleted;
            
            ViewModel.OnResearchApplySent -= ResearchApplySent;
            ViewModel.OnProductionApplySent -= ProductionApplySent;
            ViewModel.OnRepairApplySent -= RepairApplySent;

            ViewModel.OnProcessApplied -= ProcessApplied;

            if (_buttonFree != null && _buttonFree.onClick != null)
                _buttonFree.onClick.RemoveIfPresent(ButtonClicked);
        }

        /// <summary>
        /// Picks colour and process states in priority order: free speed-up available, then ready
        /// to apply, then running or idle, where a boost slot borrows the Free colour. Example: a
        /// finished, unapplied production has isIdle false and isFinished true, which gives
        /// Ready/Ready and the applicable-process sprite.
        /// </summary>
        private void RefreshState(bool immediately = false)
        {
            var isIdle = ViewModel.IsIdle;
            var isFinished = ViewModel.HasTimelineBeenCompleted;
            // IsIdle is completed and not applicable, so this works out to completed and still
            // waiting to be applied.
            var isReadyToApply = !isIdle && isFinished;
            var stateTime = immediately ? 0f : _stateChangeTime;

            VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Colors color;
            VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Process process;
            // Stays Idle for any process type the switch below does not list.
            VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon icon = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon.Idle;
            if (AvailableForFree())
            {            
                color = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Colors.Free;
                process = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Process.Free;
            }
            else
            if (isReadyToApply)
            {            
                color = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Colors.Ready;
                process = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Process.Ready;
            }
            else
            {            
                color = ViewModel.IsBoostSlot
                    ? VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Colors.Free
                    : VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Colors.Default;

                process = isIdle
                    ? VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Process.Idle
                    : VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Process.Process;
            }

            switch (ViewModel.ProcessType)
            {
                case BuildingUIHelper.ProcessType.Construction:
                    icon = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon.Upgrade;
                    break;
                case BuildingUIHelper.ProcessType.UnitProduction:
                    icon = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon.Production;                    
                    // Shows the result's icon once it waits to be applied; otherwise shows the
                    // icon of the running process.
                    _productionIcon.spriteName = isReadyToApply
                        ? ViewModel.ApplicableProcessIcon.IconName
                        : ViewModel.ProcessIcon.IconName;
                    break;
                case BuildingUIHelper.ProcessType.Research:
                    icon = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon.Research;
                    break;
                case BuildingUIHelper.ProcessType.Twc:
                    icon = VSM_BaseBuildingProcessLabel.BaseBuildingProcessLabel_Icon.Twc;
                    break;
            }

            // The three state groups switch independently, with the same duration and ease.
            _vsm.SwitchIntoState(ColorsStateManager, color.ToString(), stateTime, _stateChangeEase, false);            
            _vsm.SwitchIntoState(IconStateManager, icon.ToString(), stateTime, _stateChangeEase, false);            
            _vsm.SwitchIntoState(ProcessStateManager, process.ToString(), stateTime, _stateChangeEase, false);
            // Clearing this lets TimlineTimeChanged switch into the free state again after a later
            // refresh.
            _switchFreeMode = false;
        }
        
        /// <summary>
        /// Returns true only while the timeline is unfinished, and only for construction (Buildings
        /// speed-up category) or research (Tech category); every other type returns false.
        /// Remaining time is rounded up to whole seconds before the check, so 12.2 s left is
        /// checked as 13.
        /// </summary>
        private bool AvailableForFree()
        {
            if(ViewModel.HasTimelineBeenCompleted)
                return false;

            if(ViewModel.ProcessType == BuildingUIHelper.ProcessType.Construction)
            {
                if(GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Buildings.ToString(), (int)Math.Ceiling(ViewModel.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            if(ViewModel.ProcessType == BuildingUIHelper.ProcessType.Research)
            {
                if(GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Tech.ToString(), (int)Math.Ceiling(ViewModel.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshProgressBarProgress()
        {
            _progressBar.SetValueTo(ViewModel.Progress);
        }

        private void RefreshProgressBarTime()
        {
            // After completion RemainingTime is zero, so the label formats a zero span.
            _progressBar.Label.text = TimeFormatHelper.ApplyFormatTime(
                ViewModel.RemainingTime,
                NFormatHelperEnums.ValueFormatTime.Process);
        }

        /// <summary>
        /// Names of the three state managers on the label, taken from the enum member names.
        /// </summary>
        private string ColorsStateManager=>VSM_BaseBuildingProcessLabel.Managers.BaseBuildingProcessLabel_Colors.ToString();
        private string IconStateManager=>VSM_BaseBuildingProcessLabel.Managers.BaseBuildingProcessLabel_Icon.ToString();
        private string ProcessStateManager=>VSM_BaseBuildingProcessLabel.Managers.BaseBuildingProcessLabel_Process.ToString();

        /// <summary>
        /// Raised both by the view model's completed-tick check and directly by a free-button
        /// click.
        /// </summary>
        private void TimelineCompleted()
        {
            RefreshState();
        }

        private void TimelineProgressChanged()
        {
            RefreshProgressBarProgress();
        }

        private void TimlineTimeChanged()
        {
            RefreshProgressBarTime();
            // Once the remaining time falls into the free window, switches instantly to the free
            // look; the flag stops this from repeating on every tick.
            if(AvailableForFree() && !_switchFreeMode)
            {
                RefreshState(true);
                _switchFreeMode = true;
            }
        }

        private void ButtonClicked()
        {
            // Ignores clicks while the view is not active.
            if(!IsActive)
                return;
            
            // A free speed-up takes priority over the regular click action.
            if(AvailableForFree())
            {
                stop = true;
                ViewModel.OnFreeButtonClick();
            }
            else
            {
                ViewModel.Clicked();
            }
        }

        private void ProductionApplySent()
        {
            // Plays the power trail effect from _trailMarker when a production apply is sent.
            QUATELORSystem.Instance.TrailEffectSystem.PlayPower(_trailMarker, 10);
        }

        private void ResearchApplySent()
        {
        }

        private void RepairApplySent()
        {
            QUATELORSystem.Instance.TrailEffectSystem.PlayPower(_trailMarker, 10);
        }

        /// <summary>
        /// Any applied research, production or repair that the model reports re-evaluates the
        /// label, because this timeline may no longer be applicable.
        /// </summary>
        private void ProcessApplied()
        {
            RefreshState();
        }
    }
}
