/*
 * Drives a building or technology screen from an action entity that each subclass supplies.
 * ActivateContents caches the screen parameters and runs the first Refresh. Refresh calls GetModel
 * and GetLevels on the subclass, fills the info panel, chooses a state and passes it through
 * SetState to the basic and process panels, then updates anchors and routing and publishes the
 * update. A finished process goes through OnProcessFinished, ScheduleRefresh and LateRefresh,
 * which share a request counter and one coroutine handle; ScreenHideFinished clears both.
 */
using System;
using System.Collections;
using QUATELOR;
using QUATELOR.Localization;
using QUATELOR.Navigation;
using QUATELOR.Screens;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens.NBuildingScreen
{
    /// <summary>
    /// Base screen for a building or technology that derives its state from the action entity and
    /// batches refreshes when processes finish.
    /// </summary>
    public abstract class EntityScreen : QUATELORScreen, IFunctionOwner, IScreenRouteOwner
    {
        public event Action OnInfoPressed;
        public event Action OnReturnFromInfo;

        /// <summary>
        /// Refresh picks only the first four values; None is never chosen in this class.
        /// </summary>
        public enum NEntityScreenState
        {
            NotExistent,
            InMaking,
            Progressable,
            InProgress,
            None,
        }

        public GameObject FunctionObject;
        public NLocalizedButton FunctionBtn;
        public NLocalizedButton FunctionBtnAltOne;
        public NLocalizedButton FunctionBtnAltTwo;

        public NEntityInfoPanel InfoPanel;
        public NEntityBasicStatePanel BasicStatePanel;
        public NEntityProcessStatePanel ProcessStatePanel;
        public NEntityAdditionalInfoPanel AdditionalInfo;

        public NScrollView LeftScrollview;
        public UIPanel LeftUIPanel;

        /// <summary>
        /// Set by GetModel; null means the entity does not exist yet, which gives the NotExistent
        /// state.
        /// </summary>
        protected ActionEntity ActionEntity;
        protected PrerequisitesParams ModelParamsCurrentOrProcessing;
        protected PrerequisitesParams ModelParamsNext;
        protected NEntityScreenParameters CachedScreenParameters;
        /// <summary>
        /// Nothing in this class assigns it; CheckUpgradeButtonClickedTime returns it as stored.
        /// </summary>
        protected float LastTimeUpgradeButtonPressed;

        /// <summary>
        /// Handle of the pending LateRefresh, or null when none is pending.
        /// </summary>
        private Coroutine _cachedCoroutine;
        /// <summary>
        /// Refresh requests not yet served; LateRefresh keeps it from going below zero.
        /// </summary>
        private int _refreshesCount;

        /// <summary>
        /// Delay in seconds before each batched refresh.
        /// </summary>
        private float _refreshTimeout = .25f;

        /// <summary>
        /// Must assign ActionEntity, because Refresh reads it right after this call.
        /// </summary>
        protected abstract void GetModel();
        /// <summary>
        /// Receives level 0 and maxLevel 20, and may overwrite either.
        /// </summary>
        protected abstract void GetLevels(ref int level, ref int maxLevel);
        public abstract void OnProcessCanceled();
        public abstract void OnProcessStarted();
        public abstract void OnInstant();
        public abstract uint GetInstantSpeedUpCost();
        public abstract uint GetInstantCost();
        public abstract bool OnMakeOrUpgradeBtnPressed();

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            LeftScrollview.GetComponent<UIPanel>().InitAnchors();
            base.ActivateContents(parameters);
            // Parameters of any other type make this cast throw.
            CachedScreenParameters = (NEntityScreenParameters) parameters;
            AdditionalInfo.Hide();
            // The initial refresh is flagged so that QUATELORSystem.OnScreenRefreshed is not raised
            // while the screen is opening.
            Refresh(true);
        }

        protected override void ScreenHideFinished()
        {
            // Clears pending refreshes so a hidden screen does not refresh later.
            ResetCoroutine(true);
            base.ScreenHideFinished();
        }

        protected virtual void Refresh(bool initRefresh = false)
        {
            // With no entity ID the screen keeps whatever it showed before.
            if (string.IsNullOrEmpty(CachedScreenParameters.EntityID))
            {
                uLogger.Log("Error! Entity ID in building screen is null!", uLogLevel.Error);
                return;
            }

            GetModel();
            if (ActionEntity == null)
            {
                // With no entity yet, level 1 parameters describe what would be built.
                ModelParamsNext = GameParams.Instance.GetEntity(CachedScreenParameters.EntityID, 1);
            }
            else
            {
                ModelParamsCurrentOrProcessing = ActionEntity.PrerequisitesParams;
                ModelParamsNext = ActionEntity.EntityParamsNext;
            }

            if (ModelParamsNext == null && ModelParamsCurrentOrProcessing == null)
            {
                uLogger.Log("Data Error! No data for building with Id: " + CachedScreenParameters.EntityID + ".",
                    uLogLevel.Error);
                return;
            }

            int level, maxLevel;
            level = 0;
            // Default when GetLevels leaves the value unchanged.
            maxLevel = 20;
            GetLevels(ref level, ref maxLevel);

            PrerequisitesParams prerequisitesParams;
            // Technologies are found by ID in the user's technologies; anything else is treated as
            // a building on the current planet, and an unbuilt building gives null params.
            if (CachedScreenParameters.EntityType == "Technology")
            {
                var technologyParams = GameClient.Instance.User.Technologies.FindTechnology(CachedScreenParameters.EntityID);
                prerequisitesParams = technologyParams;
            }
            else
            {
                var building = GameClient.Instance.User.Planets.Planet.BuildingsModule.GetBuilding(CachedScreenParameters.EntityID);
                prerequisitesParams = building?.Params;
            }
            
            InfoPanel.Setup(CachedScreenParameters.EntityID, level, maxLevel, prerequisitesParams);
            

            if (ActionEntity == null)
            {
                SetState(NEntityScreenState.NotExistent);
            }
            else if (!ActionEntity.Timeline.IsInited || ActionEntity.Timeline.IsTimeOver)
            {
                // No running process, either because the timeline was never started or because its
                // time is over, so the entity can be made or upgraded again.
                SetState(NEntityScreenState.Progressable);
            }
            else
            {
                // A running process at level 0 is initial construction; at level 1 or higher it is
                // an upgrade.
                SetState(ActionEntity.Level >= 1
                    ? NEntityScreenState.InProgress
                    : NEntityScreenState.InMaking);
            }

            // Subclasses override this to show their buttons for the state chosen above.
            SetFunctionBtns();

            // Includes inactive children so that anchors are correct when those panels are shown
            // later.
            foreach (UIWidget widget in this.GetComponentsInChildren<UIWidget>(true))
            {
                if (widget != null)
                {
                    widget.UpdateAnchors();
                }
            }

            RefreshRouting();

            // Later refreshes notify the system; the first one does not.
            if (!initRefresh)
                QUATELORSystem.Instance.OnScreenRefreshed();

            // The left scroll view is re-anchored and told its content changed, since the panels
            // above may have resized.
            LeftScrollview.GetComponent<UIPanel>().InitAnchors();
            LeftScrollview.OnContentRefreshed(null);
            // Published on every refresh, including the first, unlike OnScreenRefreshed.
            QUATELORSystem.Instance.OnScreenUpdated.Publish(this);
        }

        protected override void SetupRouting()
        {
            base.SetupRouting();
            // The speed-up route goes to the process panel's free button.
            FunctionRouteButtons.Add(ButtonFunctionTypes.SpeedUp, ProcessStatePanel.FreeBtn);
        }

        protected virtual void SetFunctionBtns()
        {
            FunctionObject.SetActive(false);
            // Without function buttons the left panel's bottom edge sits 4 units from its anchor.
            LeftUIPanel.bottomAnchor.absolute = 4;
            LeftUIPanel.UpdateAnchors();
        }

        protected override IEnumerator HideCoroutine()
        {
            yield return StartCoroutine(base.HideCoroutine());
        }

        public virtual float CheckUpgradeButtonClickedTime()
        {
            return LastTimeUpgradeButtonPressed;
        }

        #region Proxy button delegates

        public bool HasNextLevel()
        {
            return ModelParamsNext != null;
        }

        public void OnInfoBtnPressed()
        {
            // The level passed here is read from the planet's buildings module.
            AdditionalInfo.Setup(CachedScreenParameters.EntityID,
                GameClient.Instance.User.Planets.Planet.BuildingsModule.GetBuildingLevel(CachedScreenParameters.EntityID));
            if (OnInfoPressed != null) OnInfoPressed();
        }

        public virtual void OnProcessFinished()
        {
            // While inactive nothing is queued; ActivateContents refreshes on the next show
            // anyway.
            if (gameObject.activeInHierarchy)
            {
                // Batched rather than refreshed at once, so simultaneous finishes do not each
                // rebuild the screen immediately.
                ScheduleRefresh();
                return;
            }
        }

        /// <summary>
        /// Counts requests so that several finishes arriving together cause one refresh per 0.25 s
        /// pause rather than a burst.
        /// </summary>
        protected void ScheduleRefresh()
        {
            _refreshesCount++;
            ContinueRefresh();
        }

        void ContinueRefresh()
        {
            // Only one LateRefresh runs at a time; extra requests just raise the counter.
            if (_cachedCoroutine != null)
                return;
            // The coroutine runs on this screen's MonoBehaviour, so it stops if the object is
            // deactivated.
            _cachedCoroutine = StartCoroutine(LateRefresh());
        }

        IEnumerator LateRefresh()
        {
            yield return new WaitForSeconds(_refreshTimeout);

            // Each round serves one request, e.g. three requests within 0.25 s give three
            // refreshes spaced 0.25 s apart, with the counter going 3, 2, 1, 0.
            _refreshesCount = Mathf.Max(0, _refreshesCount - 1);

            // The handle is cleared before Refresh so that ContinueRefresh can start the next
            // round.
            ResetCoroutine();
            Refresh();

            // Requests that arrived during the wait or the refresh start the next round.
            if (_refreshesCount > 0)
                ContinueRefresh();
        }

        private void ResetCoroutine(bool withCounter = false)
        {
            if (_cachedCoroutine != null)
            {
                StopCoroutine(_cachedCoroutine);
                _cachedCoroutine = null;
            }

            // Only ScreenHideFinished passes true; LateRefresh keeps the counter so remaining
            // requests still run.
            if (withCounter)
            {
                _refreshesCount = 0;
            }
        }

        public void OnSubwindowHidden()
        {
            // The render object is restored before listeners of OnReturnFromInfo run.
            InfoPanel.RefreshRenderObject();
            if (OnReturnFromInfo != null)
                OnReturnFromInfo();
        }

        public void Release()
        {
            AdditionalInfo.Release();
        }

        #endregion

        #region Screen Managers

        /// <summary>
        /// Each panel gets this screen as owner here, before any SetState call reaches it.
        /// </summary>
        protected override void ScreenAwake()
        {
            base.ScreenAwake();
            InfoPanel.Initialize(this);
            BasicStatePanel.Initialize(this);
            ProcessStatePanel.Initialize(this);
            AdditionalInfo.Initialize(this);
        }

        /// <summary>
        /// Refresh always calls this with instantly left at true.
        /// </summary>
        void SetState(NEntityScreenState state, bool instantly = true)
        {
            PrerequisitesParams prerequisitesParams, targetPrerequisites;
            if (CachedScreenParameters.EntityType == "Technology")
            {
                var nextTechnologyParams = GameClient.Instance.User.Technologies.FindTechnology(CachedScreenParameters.EntityID);
                prerequisitesParams = nextTechnologyParams;
                // Technologies take their next step from the technologies module, buildings from
                // the planet's buildings module.
                targetPrerequisites = GameClient.Instance.User.Technologies.NextTechnology(CachedScreenParameters.EntityID);
            }
            else
            {
                var building = GameClient.Instance.User.Planets.Planet.BuildingsModule.GetBuilding(CachedScreenParameters.EntityID);
                prerequisitesParams = building?.Params;
                targetPrerequisites = GameClient.Instance.User.Planets.Planet.BuildingsModule.GetNextBuildingParams(CachedScreenParameters.EntityID);
            }
            
            // No target when nothing exists yet; entities that are neither construction nor
            // research are marked None.
            var itemTarget = ActionEntity == null || prerequisitesParams == null ? null : new ItemTarget
            {
                Id = prerequisitesParams.Id,
                TargetType = ActionEntity is Construction ? EntityParams.EntityType.Building : 
                    ActionEntity is Research ? EntityParams.EntityType.Technology : 
                        EntityParams.EntityType.None
            };
            
            // Both panels receive the same state; only the process panel also gets the action
            // entity.
            BasicStatePanel.SetState(state, prerequisitesParams, targetPrerequisites, itemTarget, instantly);
            ProcessStatePanel.SetState(state, ActionEntity, prerequisitesParams, targetPrerequisites, instantly);
        }

        #endregion
    }
}
