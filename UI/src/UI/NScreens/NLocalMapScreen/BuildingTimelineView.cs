/*
 * Shows one entry of a building's active-process list: a title, a remaining-time label, a progress
 * bar and a visual state made of three parts (slot type, icon and process) that a view-state
 * controller switches between. On setup it fills the title and bar, snaps the state without
 * animation and registers the trail marker as an event point of interest. After that it only
 * reacts to view-model events. Time ticks update the label and may switch the entry into its free
 * variant. Progress ticks move the bar, completion animates the state back to idle, and applied
 * production or repair plays a trail effect. A click takes the free speed-up path when the
 * remaining time qualifies, otherwise the ordinary click path.
 */
using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.Shared.Logic.Commands;
using SA.Shared.Logic.Modules.UserLogic.Buffs;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;
using System;
using QUATELOR.Common.Helpers;

namespace UI.NScreens.NLocalMapScreen
{
    // Вью для элемента в списке тайм-линий модуля "Активные процессы"
    public class BuildingTimelineView : ViewBase<BuildingTimelineViewModel, BuildingTimelineViewParams>
    {
        #region Serialized

        [SpaceAttribute(10)]

        [SerializeField] Transform _trailMarker;
        [SerializeField] UILabel _title;
        [SerializeField] UISprite _productionIcon;
        [SerializeField] NProgressBar _progressBar;
        [SerializeField] NBaseButton _button;
        /// <summary>
        /// State controller with three managers. Each is addressed by a manager key string and
        /// given a state name taken from an enum value's name.
        /// </summary>
        [SerializeField] private VSM.Scripts.ViewStateControllerBuildingMenuProcessItem _vsm;
        /// <summary>
        /// Seconds an animated state change lasts. RefreshState uses 0 instead when asked to switch
        /// instantly.
        /// </summary>
        [SerializeField] private float _stateChangeTime = 0.35f;
        [SerializeField] private DG.Tweening.Ease _stateChangeEase = DG.Tweening.Ease.OutQuint;

        #endregion

        #region Variables Private

        /// <summary>
        /// Set after a time tick has forced the free state. It stops later ticks from re-applying
        /// that state, and RefreshState clears it again.
        /// </summary>
        private bool _switchFreeMode = false;
        #endregion


        /// <summary>
        /// The manager keys passed to SwitchIntoState are the enum member names, produced by
        /// ToString.
        /// </summary>
        private string SlotTypeStateManager => VSM_BuildingMenuProcessItem.Managers.BuildingMenuProcessItem_SlotType.ToString();
        private string IconStateManager => VSM_BuildingMenuProcessItem.Managers.BuildingMenuProcessItem_Icon.ToString();
        private string ProcessStateManager => VSM_BuildingMenuProcessItem.Managers.BuildingMenuProcessItem_Process.ToString();

        #region Overrides

        override protected void OnActivated(bool instantly)
        {
        }

        protected override void OnSetup(bool instantSetup)
        {
            _title.text = ViewModel.ProcessName;
            // The first display snaps straight to the computed state, so no transition plays when
            // the entry appears.
            RefreshState(true);

            RefreshProgressBarTime();
            RefreshProgressBarProgress();

            // Registers the trail marker as the target for the WorldBuildingPowerProces event
            // type.
            QUATELOR.QUATELORSystem.Instance.AddNewEventPointInterest(new EventPointInterestHelper()
            {
                EventType = SA.Shared.Logic.Parameters.EventType.WorldBuildingPowerProces,
                Target = _trailMarker
            });
        }

        protected override void Subscribe()
        {
            ViewModel.OnTimelineTimeChanged += TimlineTimeChanged;
            ViewModel.OnTimelineProgressChanged += TimelineProgressChanged;
            ViewModel.OnTimelineCompleted += TimelineCompleted;
            ViewModel.OnResearchApplied += ResearchApplied;
            ViewModel.OnProductionApplied += ProductionApplied;
            ViewModel.OnRepairApplied += RepairApplied;
            // AddIfNotPresent keeps the click handler from being attached twice if Subscribe runs
            // again without Unsubscribe.
            this._button.onClick.AddIfNotPresent(ButtonClicked);
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnTimelineTimeChanged -= TimlineTimeChanged;
            ViewModel.OnTimelineProgressChanged -= TimelineProgressChanged;
            ViewModel.OnTimelineCompleted -= TimelineCompleted;
            ViewModel.OnResearchApplied -= ResearchApplied;
            ViewModel.OnProductionApplied -= ProductionApplied;
            ViewModel.OnRepairApplied -= RepairApplied;
            this._button.onClick.RemoveIfPresent(ButtonClicked);
        }

        #endregion


        /// <summary>
        /// Builds the slot, icon and process states from the view model. A completed timeline gets
        /// Idle icon and Idle process, with only Boost or Default slot. An unfinished Research
        /// timeline that is not free, in a boost slot, gives Boost/Research/Process. A free
        /// Construction timeline in a normal slot gives Free/Upgrade/Free.
        /// </summary>
        private void RefreshState(bool instantly = false)
        {
            var timelineCompleted = ViewModel.HasTimelineBeenCompleted;
            var slotType = ViewModel.IsBoostSlot
                ? VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_SlotType.Boost
                : VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_SlotType.Default;
            var icon = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Icon.Idle;
            var process = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Process.Idle;

            if (!timelineCompleted)
            {
                if (AvailableForFree())
                {
                    process = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Process.Free;
                    slotType = ViewModel.IsBoostSlot
                    ? VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_SlotType.BoostFree
                    : VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_SlotType.Free;
                }
                else
                {
                    process = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Process.Process;
                }
            }

            // Process types not listed here keep the Idle icon.
            if (!timelineCompleted)
            {
                switch (ViewModel.ProcessType)
                {
                    case BuildingUIHelper.ProcessType.Construction:
                        {
                            icon = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Icon.Upgrade;
                            break;
                        }
                    case BuildingUIHelper.ProcessType.UnitProduction:
                        {
                            icon = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Icon.Production;

                            // Only unit production writes the production sprite. For other types
                            // the sprite keeps whatever it showed before.
                            var spriteName = ViewModel.ProcessIcon.IconName;
                            _productionIcon.spriteName = spriteName;

                            break;
                        }
                    case BuildingUIHelper.ProcessType.Research:
                        {
                            icon = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Icon.Research;
                            break;
                        }
                    case BuildingUIHelper.ProcessType.Twc:
                        {
                            icon = VSM_BuildingMenuProcessItem.BuildingMenuProcessItem_Icon.Twc;
                            break;
                        }
                }
            }

            // An instant refresh passes a duration of zero, so all three managers jump to their
            // states at once.
            var time = instantly ? 0f : _stateChangeTime;

            _vsm.SwitchIntoState(SlotTypeStateManager, slotType.ToString(), time, _stateChangeEase);
            _vsm.SwitchIntoState(IconStateManager, icon.ToString(), time, _stateChangeEase);
            _vsm.SwitchIntoState(ProcessStateManager, process.ToString(), time, _stateChangeEase);

            // Cleared so that a later time tick can force the free state again if it still
            // applies.
            _switchFreeMode = false;
        }

        /// <summary>
        /// Only Construction and Research can be free. The remaining time is rounded up to whole
        /// seconds and checked against the Buildings or Tech speed-up key. For example, 59.2 s
        /// becomes 60. Every other process type returns false.
        /// </summary>
        private bool AvailableForFree()
        {
            if (ViewModel.ProcessType == BuildingUIHelper.ProcessType.Construction)
            {
                if (GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Buildings.ToString(), (int)Math.Ceiling(ViewModel.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            if (ViewModel.ProcessType == BuildingUIHelper.ProcessType.Research)
            {
                if (GameParams.Instance.SpeedUpParams.CanTimeCostFree(SpeedUpParams.Sufs.Tech.ToString(), (int)Math.Ceiling(ViewModel.RemainingTime.TotalSeconds)))
                {
                    return true;
                }
            }

            return false;
        }

        //обновить прогрессбар в случае смены прогресса
        private void RefreshProgressBarProgress()
        {
            _progressBar.SetValueTo(ViewModel.Progress);
        }

        //обновить прогрессбар в случае смены остаточного времени
        private void RefreshProgressBarTime()
        {
            // A completed timeline reports a remaining time of zero, so the label shows zero time.
            _progressBar.Label.text = TimeFormatHelper.ApplyFormatTime(ViewModel.RemainingTime, NFormatHelperEnums.ValueFormatTime.Process);
        }


        // событие совершения таймлиниии
        private void TimelineCompleted()
        {
            // Completion uses the animated transition, unlike the first setup.
            RefreshState(false);
        }

        // событие изменения прогресса таймлинии
        private void TimelineProgressChanged()
        {
            RefreshProgressBarProgress();
        }

        // событие изменения времени таймлинии
        private void TimlineTimeChanged()
        {
            RefreshProgressBarTime();
            
            // RefreshState resets the flag before it is set to true here. So the instant switch
            // into the free state happens once, when the remaining time first qualifies, and not
            // on every later tick.
            if (AvailableForFree() && !_switchFreeMode)
            {
                RefreshState(true);
                _switchFreeMode = true;
            }
        }

        // событие нажатия на кнопку
        private void ButtonClicked()
        {
            // Clicks are ignored while the view is not active.
            if (IsActive)
            {
                // The free check is made again at click time, so a click goes to the free speed-up
                // only if the current remaining time qualifies.
                if (AvailableForFree())
                {
                    ViewModel.OnFreeButtonClick();
                }
                else
                {
                    ViewModel.Clicked();
                }
            }
        }


        #region Applying Effects

        private void ProductionApplied()
        {
            (QUATELOR.QUATELORSystem.Instance).TrailEffectSystem.PlayPower(this._trailMarker, 10);
        }

        private void ResearchApplied()
        {

        }

        private void RepairApplied()
        {
            (QUATELOR.QUATELORSystem.Instance).TrailEffectSystem.PlayPower(this._trailMarker, 10);
        }
        #endregion
    }
}
