/*
 * Drives a building's status indicator by turning game process events (construction, research,
 * production, repair, units waiting, idle, none) into named state switches on the sibling
 * ViewStateControllerBuildingLabel. Most public setters first switch the object on if needed, then
 * set up to four independent layers: status, type, progress bar and circle rotation. Each layer
 * goes through a private setter that remembers the last value and skips the switch when nothing
 * changed. The research, production and repair setters also change the entity sprite to a medium
 * icon, blue while running and yellow when complete. Animation times come from serialized
 * durations, but showing the bar or starting the rotation is never forced to zero time.
 */
using DG.Tweening;
using UI.Helpers;
using UnityEngine;

using VSM.Scripts;

namespace Game.LocalMode.Visual.Labels
{
    /// <summary>
    /// The adapter resolves this controller lazily below and cannot work without it, so Unity keeps
    /// one on the same object.
    /// </summary>
    [RequireComponent(typeof(ViewStateControllerBuildingLabel))]
    public class BuildingUILabelViewStateControllerAdapter : MonoBehaviour
    {
        /// <summary>
        /// Sprite whose name is replaced with technology or unit icons; only the research,
        /// production and repair setters touch it.
        /// </summary>
        [SerializeField] private UISprite _entitySprite;

        /// <summary>
        /// Seconds used for progress bar transitions and also for the animated status transition
        /// out of None.
        /// </summary>
        [SerializeField] private float _progressBarAnimationTime = .7f;
        [SerializeField] private Ease _progressBarAnimationEase = Ease.OutQuint;

        /// <summary>
        /// Seconds for the circle rotation to switch between its active and idle states.
        /// </summary>
        [SerializeField] private float _circleRotationSpeedAnimationTime = 2f;
        [SerializeField] private Ease _circleRotationSpeedAnimationEase = Ease.InOutQuad;

        private ViewStateControllerBuildingLabel _viewStateController;
        /// <summary>
        /// Resolved on first use rather than in a Unity callback.
        /// </summary>
        private ViewStateControllerBuildingLabel ViewStateController =>
            _viewStateController ?? (_viewStateController = GetComponent<ViewStateControllerBuildingLabel>());

        /// <summary>
        /// Last status written by SetProcessStatus; it is only read to detect leaving None, which
        /// makes the next status switch animated.
        /// </summary>
        private VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status _currentStatusState =
            VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Idle;

        /// <summary>
        /// Last values sent per layer; null means nothing has been sent yet, so the first call for
        /// each layer always switches state.
        /// </summary>
        private VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type? _previousProcessType;
        private VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status? _previousProcessStatus;
        private bool? _previousHasActiveProcess;
        private bool? _previousProgressBarState;

        /// <summary>
        /// Last icon shown; each sprite setter clears the other one's cache.
        /// </summary>
        private IconPair _previousTechnologyPair;
        private IconPair _previousUnitIcon;

        #region Public methods

        /// <summary>
        /// Construction is shown as an Upgrade-type process that is always active; it never changes
        /// the sprite, so the icon left by an earlier research or production stays.
        /// </summary>
        public void SetConstructionProcess(bool setStateImmediately)
        {
            // The label may be inactive; it is switched on before any state is pushed.
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            SetProcessStatus(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Process);
            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.Upgrade);
            SetHasProcessState(true, setStateImmediately);
        }

        public void SetResearchProcess(bool isComplete, string technologyId, bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            // Complete research shows Ready status and stops the bar and rotation; otherwise it
            // shows Process with both running. Example: a first call with isComplete false and
            // setStateImmediately true switches status at once, shows the bar over 0.7 s and
            // starts rotation over 2 s, because showing overrides the immediate flag.
            var processStatus =
                isComplete
                    ? VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Ready
                    : VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Process;
            SetProcessStatus(processStatus);

            SetTechnologyIcon(technologyId, isComplete);

            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.Technology);

            SetHasProcessState(!isComplete, setStateImmediately);
        }

        public void SetProductionProcess(bool isComplete, string unitId, bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            var processStatus =
                isComplete
                    ? VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Ready
                    : VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Process;
            SetProcessStatus(processStatus);

            SetUnitIcon(unitId, isComplete);

            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.Production);

            SetHasProcessState(!isComplete, setStateImmediately);
        }

        /// <summary>
        /// Repair uses the same unit icon and Production type as production, so the two look the
        /// same on the label.
        /// </summary>
        public void SetRepairProcess(bool isComplete, string unitId, bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            var processStatus =
                isComplete
                    ? VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Ready
                    : VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Process;
            SetProcessStatus(processStatus);

            SetUnitIcon(unitId, isComplete);

            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.Production);

            SetHasProcessState(!isComplete, setStateImmediately);
        }

        /// <summary>
        /// Units waiting: idle status, TWC type and no running process; the sprite is left
        /// unchanged.
        /// </summary>
        public void SetTwcHasUnitsState(bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            var processStatus = VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Idle;
            SetProcessStatus(processStatus);
            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.TWC);
            SetHasProcessState(false, setStateImmediately);
        }

        public void SetIdle(bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                gameObject.SetActive(true);

            var processStatus = VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.Idle;
            SetProcessStatus(processStatus);

            SetProcessType(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type.Idle);

            SetHasProcessState(false, setStateImmediately);
        }

        /// <summary>
        /// Hides the indicator without deactivating the object: the bar and rotation go off first,
        /// then status becomes None. Type and sprite are kept, and the next status change animates
        /// over the progress bar time because it leaves None. Does nothing on an inactive object.
        /// </summary>
        public void SetNone(bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                return;

            SetHasProcessState(false, setStateImmediately);

            SetProcessStatus(VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.None);
        }

        /// <summary>
        /// Forwards to SetNone, which also does nothing while the object is inactive.
        /// </summary>
        public void SetNoBuilding(bool setStateImmediately)
        {
            if (!gameObject.activeSelf)
                return;

            SetNone(setStateImmediately);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Runs only when the active flag changes, and drives the progress bar from the same flag
        /// before switching the circle rotation. Example: going from active to inactive with
        /// setStateImmediately false hides the bar over 0.7 s and slows the rotation over 2 s; with
        /// true both snap at zero time.
        /// </summary>
        private void SetHasProcessState(bool hasActiveProcess, bool setStateImmediately)
        {
            if (_previousHasActiveProcess.HasValue && _previousHasActiveProcess.Value == hasActiveProcess)
                return;

            SetProgressBarState(hasActiveProcess, setStateImmediately);

            // Starting the rotation is never instant, whatever the caller asked.
            if (hasActiveProcess)
                setStateImmediately = false;

            var animationTime = setStateImmediately ? 0f : _circleRotationSpeedAnimationTime;
            var circleRotationState =
                hasActiveProcess
                    ? VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_CircleRotation.ActiveProcess
                    : VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_CircleRotation.NoProcess;
            ViewStateController.SwitchIntoState(
                VSM_Prefab_BaseBuildingIndicator.Managers.VSM_Prefab_BaseBuildingIndicator_CircleRotation.ToString(),
                circleRotationState.ToString(),
                animationTime, _circleRotationSpeedAnimationEase);

            _previousHasActiveProcess = hasActiveProcess;
        }

        /// <summary>
        /// Same change-only rule as the other layers; showing is always animated, hiding may be
        /// immediate.
        /// </summary>
        private void SetProgressBarState(bool show, bool immediately)
        {
            if (_previousProgressBarState.HasValue && _previousProgressBarState.Value == show)
                return;

            if (show)
                immediately = false;

            var animationTime = immediately ? 0f : _progressBarAnimationTime;
            var processBarState =
                show
                    ? VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_ProgressBar.Shown
                    : VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_ProgressBar.Hidden;
            ViewStateController.SwitchIntoState(
                VSM_Prefab_BaseBuildingIndicator.Managers.VSM_Prefab_BaseBuildingIndicator_ProgressBar.ToString(),
                processBarState.ToString(),
                animationTime, _progressBarAnimationEase);

            _previousProgressBarState = show;
        }

        /// <summary>
        /// Type changes always snap at zero time.
        /// </summary>
        private void SetProcessType(
            VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Type
                processType)
        {
            if (_previousProcessType.HasValue && _previousProcessType.Value == processType)
                return;

            var animationTime = 0f;
            ViewStateController.SwitchIntoState(
                VSM_Prefab_BaseBuildingIndicator.Managers.VSM_Prefab_BaseBuildingIndicator_Type.ToString(),
                processType.ToString(),
                animationTime, Ease.Flash);

            _previousProcessType = processType;
        }

        /// <summary>
        /// Status defaults to an instant switch, and every caller uses the default; the only
        /// exception is leaving None, which animates over the progress bar time with an OutQuint
        /// ease.
        /// </summary>
        private void SetProcessStatus(
            VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status
                processStatus,
            bool immediately = true)
        {
            if (_previousProcessStatus.HasValue && _previousProcessStatus.Value == processStatus)
                return;

            // Checked before _currentStatusState is overwritten, so it looks at the status being
            // left, not the new one.
            if (_currentStatusState == VSM_Prefab_BaseBuildingIndicator.VSM_Prefab_BaseBuildingIndicator_Status.None)
                immediately = false;

            _currentStatusState = processStatus;

            var animationTime = immediately ? 0f : _progressBarAnimationTime;
            ViewStateController.SwitchIntoState(
                VSM_Prefab_BaseBuildingIndicator.Managers.VSM_Prefab_BaseBuildingIndicator_Status.ToString(),
                processStatus.ToString(), animationTime, Ease.OutQuint);

            _previousProcessStatus = processStatus;
        }

        #endregion

        #region Sprite helpers

        /// <summary>
        /// Skips work only when both the id and the completion flag match the last technology icon;
        /// a change in either rebuilds the sprite name as a blue (running) or yellow (complete)
        /// medium icon.
        /// </summary>
        private void SetTechnologyIcon(string technologyId, bool processIsComplete)
        {
            if (_previousTechnologyPair.Id == technologyId && _previousTechnologyPair.IsComplete == processIsComplete)
                return;

            var colorType =
                processIsComplete
                    ? IconsHelper.SpriteColorType.Yellow
                    : IconsHelper.SpriteColorType.Blue;
            var sizeType = IconsHelper.SpriteSizeType.Medium;
            _entitySprite.spriteName = IconsHelper.GetTechnologySpriteName(technologyId, sizeType, colorType);

            // Clears the unit cache, so switching between a research and a production
            // label still refreshes the sprite.
            _previousTechnologyPair = new IconPair {Id = technologyId, IsComplete = processIsComplete};
            _previousUnitIcon = default(IconPair);
        }

        /// <summary>
        /// Mirror of SetTechnologyIcon for units, clearing the technology cache so a later research
        /// label redraws its icon.
        /// </summary>
        private void SetUnitIcon(string unitId, bool processIsComplete)
        {
            if (_previousUnitIcon.Id == unitId && _previousUnitIcon.IsComplete == processIsComplete)
                return;

            var colorType =
                processIsComplete
                    ? IconsHelper.SpriteColorType.Yellow
                    : IconsHelper.SpriteColorType.Blue;
            var sizeType = IconsHelper.SpriteSizeType.Medium;
            _entitySprite.spriteName = IconsHelper.GetUnitSpriteName(unitId, sizeType, colorType);

            _previousUnitIcon = new IconPair {Id = unitId, IsComplete = processIsComplete};
            _previousTechnologyPair = default(IconPair);
        }

        /// <summary>
        /// Pair compared field by field for the icon caches; its default has a null id and false
        /// completion.
        /// </summary>
        private struct IconPair
        {
            public string Id;
            public bool IsComplete;
        }

        #endregion
    }
}
