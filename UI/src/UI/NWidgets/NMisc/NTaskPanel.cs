/*
 * Shows a scrollable list of the player's running construction, research and unit-production
 * processes, sorted so the soonest to finish comes first. `RefreshPanel` scans the user's
 * processes, and the `LocalMapWarnings` start events add new ones as they happen. Each new process
 * gets an `NTaskItem` child under `Drag`, and every item is chained by anchors beneath the one
 * before it. A small state machine with rolled, moving and expanded states tweens the panel height
 * when the expand button is pressed. The button, border and scrolling only appear once the item
 * count reaches `MinItemsCountInExpandedState`. Destroyed items report back through
 * `OnItemDestroy`, so the next item can slide into the gap before the chain is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QUATELOR.Common.NFSM;
using QUATELOR.Common.Deprecated;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Technologies;
using SA.Shared.Logic.Modules.UserLogic.Timelines;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic.Buildings;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    /// <summary>
    /// Task list panel; items are kept in `_taskItems` in display order, and `ReanchorItems` must
    /// run after any change to that order so the anchor chain matches it.
    /// </summary>
    public class NTaskPanel : RefreshablePanel
    {
        public GameObject Drag;
        public GameObject ExpandButton;
        public UISprite ButtonArrow;
        public GameObject Border;

        /// <summary>
        /// Number of item rows that stay visible when rolled; `Awake` expects it to be smaller than
        /// `MinItemsCountInExpandedState`.
        /// </summary>
        public int ItemsCountInRolledState = 2;
        /// <summary>
        /// Item count at which the expand button, border and scroll view switch on (see
        /// `CheckExpandButton`).
        /// </summary>
        public int MinItemsCountInExpandedState = 5;

        public GameObject TaskItemPrefab;
        public float ExpandingTime = 0.1f;
        public float RetweeningTime = 0.5f;

        /// <summary>
        /// Items in display order; index 0 is placed directly under `Drag`.
        /// </summary>
        private readonly List<NTaskItem> _taskItems = new List<NTaskItem>();
        /// <summary>
        /// `Drag`'s start position in the panel's local space, so `ResetDragPosition` can put it
        /// back after scrolling moves it.
        /// </summary>
        private Vector3 _cachedDragStartLocalPosition;

        private NUIFSMSystem _fsmSystem;

        /// <summary>
        /// Widget height read in `Awake`, restored whenever there are too few items to need the
        /// expand button.
        /// </summary>
        private int _cachedExpandedHeight;
        private UIScrollView _uiScrollView;

        #region Properties

        private static UserPlanet UserPlanet
        {
            get { return GameClient.Instance.PlanetProvider.UserPlanet; }
        }

        private static User User
        {
            get { return GameClient.Instance.User; }
        }

        private static ILocalMapWarnings LocalMapWarnings
        {
            get { return User.Context.LocalMapWarnings; }
        }

        #endregion

        /// <summary>
        /// Base for the three FSM states; it caches the panel widget, scroll view and the two
        /// target heights that the states switch between.
        /// </summary>
        private class WidgetState : NUIFSMState
        {
            protected readonly NTaskPanel _panel;
            protected readonly UIWidget _widget;

            protected readonly int _cachedExpandedHeight;
            protected int _rolledHeight;

            protected UIScrollView _scrollView;

            public WidgetState(NTaskPanel panel)
            {
                _panel = panel;
                _widget = panel.GetComponent<UIWidget>();
                _scrollView = panel.GetComponentInChildren<UIScrollView>();
                // Height at construction is taken as the expanded height, so states must be built
                // after the widget has its editor height (they are built in `Awake`).
                _cachedExpandedHeight = _widget.height;
                // Rolled height is rows times one item's height, e.g. 2 rows of a 60-high prefab
                // give 120.
                _rolledHeight = panel.ItemsCountInRolledState * panel.TaskItemPrefab.GetComponent<UIWidget>().height;
            }

            public override void Refresh()
            {
            }

            public override void Update()
            {
            }
        }

        /// <summary>
        /// Idle state with the full cached height and the arrow unflipped.
        /// </summary>
        private class ExpandedState : WidgetState
        {
            public ExpandedState(NTaskPanel panel) : base(panel)
            {
                stateID = StateID.Expanded;
            }

            public override void DoBeforeEntering()
            {
                _widget.height = _cachedExpandedHeight;
                _panel.ButtonArrow.flip = UIBasicSprite.Flip.Nothing;
            }

            /// <summary>
            /// Scroll view is reset before rolling up, so the list starts from its top when it
            /// shrinks.
            /// </summary>
            public override void DoBeforeLeaving()
            {
                _scrollView.ResetPosition();
            }
        }

        /// <summary>
        /// Idle state showing only `ItemsCountInRolledState` rows; the arrow is flipped vertically
        /// and scrolling is off.
        /// </summary>
        private class RolledState : WidgetState
        {
            public RolledState(NTaskPanel panel) : base(panel)
            {
                stateID = StateID.Rolled;
            }

            /// <summary>
            /// Height is forced every frame only while the expand button is shown; with fewer items
            /// `CheckExpandButton` sets the full height instead, and this would otherwise override
            /// it.
            /// </summary>
            public override void Update()
            {
                if (_panel.ExpandButton.activeSelf)
                    _widget.height = _rolledHeight;
            }

            public override void DoBeforeEntering()
            {
                _panel.ButtonArrow.flip = UIBasicSprite.Flip.Vertically;
                _scrollView.enabled = false;
            }
        }

        /// <summary>
        /// Transient state that tweens the height toward the opposite idle state, with the button
        /// and scrolling disabled so input can't start a second tween.
        /// </summary>
        private class MovingState : WidgetState
        {
            private readonly NUIFSMSystem _fsmSystem;
            private BoxCollider _buttonCollider;

            public MovingState(NTaskPanel panel) : base(panel)
            {
                stateID = StateID.Moving;
                // Reads the panel's FSM in the constructor, so `_fsmSystem` must already exist
                // when this state is built; `CreateFSM` creates it first.
                _fsmSystem = panel._fsmSystem;
                _buttonCollider = panel.ExpandButton.GetComponent<BoxCollider>();
            }

            public override void DoBeforeEntering()
            {
                _buttonCollider.enabled = false;
                _scrollView.enabled = false;

                // Direction comes from the state we left: from rolled it grows to the expanded
                // height, from expanded it shrinks to the rolled height, over `ExpandingTime`
                // seconds.
                switch (_fsmSystem.PreviousStateID)
                {
                    case StateID.Rolled:
                        DOTween.To(() => _widget.height,
                            x => _widget.height = x,
                            _cachedExpandedHeight, _panel.ExpandingTime)
                            .SetEase(Ease.InOutCubic).OnComplete(SwitchToOppositeIdleState);
                        break;
                    case StateID.Expanded:
                        DOTween.To(() => _widget.height,
                            x => _widget.height = x,
                            _rolledHeight, _panel.ExpandingTime)
                            .SetEase(Ease.InOutCubic).OnComplete(SwitchToOppositeIdleState);
                        break;
                }
            }

            /// <summary>
            /// Fired when the tween completes; it picks the transition that lands in the idle state
            /// opposite the one we came from.
            /// </summary>
            private void SwitchToOppositeIdleState()
            {
                switch (_fsmSystem.PreviousStateID)
                {
                    case StateID.Rolled:
                        _fsmSystem.PerformTransition(Transition.ExpandTargetReached);
                        break;
                    case StateID.Expanded:
                        _fsmSystem.PerformTransition(Transition.RollTargetReached);
                        break;
                }
            }

            /// <summary>
            /// A panel refresh during the animation jumps straight to the target idle state instead
            /// of waiting for the tween.
            /// </summary>
            public override void Refresh()
            {
                SwitchToOppositeIdleState();
            }

            public override void DoBeforeLeaving()
            {
                _buttonCollider.enabled = true;
                _scrollView.enabled = true;
            }
        }

        /// <summary>
        /// Wiring: both idle states go to moving on `ButtonPressed`, and moving goes to expanded or
        /// rolled on the matching target-reached transition.
        /// </summary>
        private void CreateFSM()
        {
            // Created before the states, because `MovingState`'s constructor reads this field.
            _fsmSystem = new NUIFSMSystem();

            var rolledState = new RolledState(this);
            var expandedState = new ExpandedState(this);
            var movingState = new MovingState(this);

            rolledState.AddTransition(Transition.ButtonPressed, StateID.Moving);
            expandedState.AddTransition(Transition.ButtonPressed, StateID.Moving);
            movingState.AddTransition(Transition.ExpandTargetReached, StateID.Expanded);
            movingState.AddTransition(Transition.RollTargetReached, StateID.Rolled);

            _fsmSystem.AddState(rolledState);
            _fsmSystem.AddState(expandedState);
            _fsmSystem.AddState(movingState);
        }

        /// <summary>
        /// Caches the layout values, hooks the expand button to the FSM and builds the states; runs
        /// before the event hooks in `OnEnable`.
        /// </summary>
        private void Awake()
        {
            // Misconfiguration is only logged; it does not stop setup.
            if (ItemsCountInRolledState >= MinItemsCountInExpandedState)
                Debug.LogError("NTaskPanel.cs error: items count in rolled state should be less than minimum items count in expanded state");

            if (Drag == null)
                Debug.LogError("NTaskPanel.cs error: drag is not specified in Editor");
            else
            {
                var dragStartPosition = Drag.transform.position;
                // Stored relative to the panel, not in world space, so restoring it still works if
                // the panel itself moves.
                _cachedDragStartLocalPosition = transform.InverseTransformPoint(dragStartPosition);
            }

            // Same height the FSM states cache as their expanded height.
            _cachedExpandedHeight = GetComponent<UIWidget>().height;
            _uiScrollView = GetComponentInChildren<UIScrollView>();

            var button = ExpandButton.GetComponent<UIButton>();
            if (button != null)
            {
                button.onClick.Add(new EventDelegate(OnExpandButton));
            }

            CreateFSM();
        }

        /// <summary>
        /// Drives the current FSM state each frame, then updates which label each item shows.
        /// </summary>
        private void Update()
        {
            _fsmSystem.CurrentState.Update();
            UpdateTaskitems();
        }

        /// <summary>
        /// Each item alternates between its name label and its time label. The phase is taken from
        /// the first item's remaining seconds modulo its cycle length.
        /// </summary>
        private void UpdateTaskitems()
        {
            if (_taskItems.Count <= 0)
                return;

            bool nameLabelState;
            foreach (NTaskItem taskItem in _taskItems)
            {
                // Example: with name 3 s and time 2 s and 7 s remaining, 7 % 5 = 2, which is less
                // than 3, so the name label is shown.
                nameLabelState = _taskItems[0].RemainingSeconds % 
                    (taskItem.NameLabelDurationSeconds + taskItem.TimeLabelDurationSeconds) < taskItem.NameLabelDurationSeconds;
                taskItem.ChooseUpdateLabelMethod(nameLabelState);
            }
        }

        /// <summary>
        /// Subscriptions are mirrored exactly in `OnDisable`, so a disabled panel gets no process
        /// or corporation events.
        /// </summary>
        private void OnEnable()
        {
            LocalMapWarnings.BuildingStartEvent += BuildingStartHandler;
            LocalMapWarnings.ResearchStartEvent += ResearchStartHandler;
            LocalMapWarnings.UnitProductionStartEvent += UnitProductionStartHandler;

            User.Timelines.TimelineProcessSpeedUpEvent += SpeedUpHandler;
            User.Context.CorporationWarnings.CorporationUpdatedEvent += CorporationUpdatedHandler;
        }

        private void OnDisable()
        {
            LocalMapWarnings.BuildingStartEvent -= BuildingStartHandler;
            LocalMapWarnings.ResearchStartEvent -= ResearchStartHandler;
            LocalMapWarnings.UnitProductionStartEvent -= UnitProductionStartHandler;

            User.Timelines.TimelineProcessSpeedUpEvent -= SpeedUpHandler;
            User.Context.CorporationWarnings.CorporationUpdatedEvent -= CorporationUpdatedHandler;
        }

        /// <summary>
        /// After a new item, every item is refreshed, then the list is re-sorted and re-anchored,
        /// and button visibility is rechecked.
        /// </summary>
        private void ItemAddedHandler()
        {
            foreach (var task in _taskItems)
                task.Refresh();

            SortItemsByRemainingTime();
            CheckExpandButton();
        }

        private void BuildingStartHandler(UserPlanet userPlanet, Construction construction)
        {
            if (TryAddBuildingItem(construction))
                ItemAddedHandler();
        }

        private void ResearchStartHandler(Research research)
        {
            if (TryAddResearchItem(research))
                ItemAddedHandler();
        }

        private void UnitProductionStartHandler(UnitProduction unitProduction)
        {
            if (TryAddUnitProductionItem(unitProduction))
                ItemAddedHandler();
        }

        /// <summary>
        /// A speed-up changes remaining times, so every item refreshes; the order is left as it is
        /// until the next sort.
        /// </summary>
        private void SpeedUpHandler(UserTimelineEntry entry)
        {
            foreach (var task in _taskItems)
                task.Refresh();
        }

        /// <summary>
        /// Having corporation info switches every item to its help action; null info switches them
        /// back to speed-up or free.
        /// </summary>
        private void CorporationUpdatedHandler(IBasicCorporationInfo corporationInfo, CorporationMemberInfo memberInfo)
        {
            if (corporationInfo != null)
            {
                foreach (var task in _taskItems)
                    task.SwitchToHelp();
            }
            else
            {
                foreach (var task in _taskItems)
                    task.SwitchToSpeedUpOrFree();
            }
        }

        /// <summary>
        /// Adds only active processes not already shown; returns true only when an item was
        /// created, so the event handlers know whether to re-sort.
        /// </summary>
        private bool TryAddBuildingItem(Construction construction)
        {
            if (KnowsThisProcess(construction) == false && construction.IsActive)
            {
                AddItem(construction, construction.Params);
                return true;
            }
            return false;
        }

        private bool TryAddUnitProductionItem(UnitProduction unitProduction)
        {
            if (KnowsThisProcess(unitProduction) == false && unitProduction.IsActive)
            {
                AddItem(unitProduction, unitProduction);
                return true;
            }
            return false;
        }

        private bool TryAddResearchItem(Research research)
        {
            if (KnowsThisProcess(research) == false && research.IsActive)
            {
                AddItem(research, research.Params);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Full resync: adds any active processes the panel doesn't yet show, then refreshes, sorts
        /// and re-anchors. Existing items aren't removed here; they leave through `OnItemDestroy`.
        /// </summary>
        public override void RefreshPanel()
        {
            // Skipped while the panel's own object is inactive; items are picked up on a later
            // refresh.
            if (!gameObject.activeSelf)
                return;

            foreach (Construction construction in UserPlanet.BuildingsModule.Entities)
                TryAddBuildingItem(construction);

            // Research list may be null, and then the research scan is skipped.
            var researches = User.Technologies.Researches;
            if (researches != null)
                foreach (Research research in researches)
                    TryAddResearchItem(research);

            // Copied to a list before the loop runs.
            var unitProductions = UserPlanet.UnitProductionBuildings.UnitProductions.ToList();
            foreach (UnitProduction unitProduction in unitProductions)
                TryAddUnitProductionItem(unitProduction);

            // Lets the current state react; in the moving state this ends the animation at its
            // target.
            _fsmSystem.CurrentState.Refresh();
            
            foreach (var task in _taskItems)
                task.Refresh();

            SortItemsByRemainingTime();
            CheckExpandButton();
        }

        /// <summary>
        /// Linear scan; an item counts as known if any existing item reports that it keeps the
        /// process.
        /// </summary>
        private bool KnowsThisProcess(ITimelineProcess process)
        {
            foreach (var task in _taskItems)
            {
                if (task.KeepsThisProcess(process))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Overload for buildings and research, which pass their parameter object; the
        /// unit-production overload below passes the production itself.
        /// </summary>
        private void AddItem(
            ITimelineProcess timelineProcess,
            PrerequisitesParams entityParams)
        {
            var newTaskItem = GetNewItem();
            newTaskItem.InitIfNotYet(timelineProcess, entityParams);
            CheckExpandButton();
        }

        private void AddItem(
            ITimelineProcess timelineProcess,
            UnitProduction unitProduction)
        {
            var newTaskItem = GetNewItem();
            newTaskItem.InitIfNotYet(timelineProcess, unitProduction);
            CheckExpandButton();
        }

        /// <summary>
        /// Instantiates the prefab under `Drag`, appends it to the end of `_taskItems` and
        /// stretches it horizontally to `Drag`'s edges. Its top anchor is set later by
        /// `ReanchorItems`.
        /// </summary>
        private NTaskItem GetNewItem()
        {
            var newTaskItem = NGUITools.AddChild(Drag, TaskItemPrefab);
            NTaskItem newTaskItemScript = newTaskItem.GetComponent<NTaskItem>();
            _taskItems.Add(newTaskItemScript);

            var taskItemWidget = newTaskItemScript.GetComponent<UIWidget>();
            NAnchorsSeterUtil.SetLeftAnchor(taskItemWidget, Drag.transform, 0);
            NAnchorsSeterUtil.SetRightAnchor(taskItemWidget, Drag.transform, 1);

            return newTaskItemScript;
        }

        /// <summary>
        /// Shows the expand button, border and scrolling at or above the threshold, e.g. with a
        /// threshold of 5, four items hide them and restore the full height.
        /// </summary>
        public void CheckExpandButton()
        {
            if (_taskItems.Count >= MinItemsCountInExpandedState)
            {
                ExpandButton.SetActive(true);
                Border.SetActive(true);
                _uiScrollView.enabled = true;
            }
            else
            {
                ExpandButton.SetActive(false);
                Border.SetActive(false);
                // Full height is restored so that, without the button, no items are left hidden by
                // a rolled height.
                GetComponent<UIWidget>().height = _cachedExpandedHeight;
                _uiScrollView.enabled = false;
            }
        }

        /// <summary>
        /// Ascending by remaining seconds, so the soonest-finishing process is on top; re-anchoring
        /// follows because the chain depends on list order.
        /// </summary>
        private void SortItemsByRemainingTime()
        {
            _taskItems.Sort((x, y) => x.RemainingSeconds.CompareTo(y.RemainingSeconds));
            ReanchorItems();
        }

        /// <summary>
        /// Converts the cached local start point back to world space and moves `Drag` there,
        /// undoing any scroll offset.
        /// </summary>
        private void ResetDragPosition()
        {
            var worldPosition = transform.TransformPoint(_cachedDragStartLocalPosition);
            Drag.transform.position = worldPosition;
        }

        /// <summary>
        /// Called by an item as it goes away. A middle item is animated out of the list; the last
        /// item is simply removed.
        /// </summary>
        public void OnItemDestroy(NTaskItem destroyedItem)
        {
            int currentItemIndex = _taskItems.IndexOf(destroyedItem);

            // When the item isn't last, the item below it slides up into its place before the
            // chain is rebuilt.
            if (currentItemIndex != _taskItems.Count - 1)
            {
                // Top anchors of both items are cleared so the moving item no longer follows the
                // one being destroyed during the tween.
                destroyedItem.GetComponent<UIWidget>().topAnchor.rect = null;
                _taskItems[currentItemIndex + 1].GetComponent<UIWidget>().topAnchor.rect = null;
                var nextItemTransform = _taskItems[currentItemIndex + 1].transform;
                var destroyedItemPosition = destroyedItem.gameObject.transform.position;

                // Removed before the tween, so the list already has its final order when
                // `OnRetweenComplete` rebuilds anchors; scrolling stays off until then.
                _taskItems.Remove(destroyedItem);
                _uiScrollView.enabled = false;
                DOTween.To(() => nextItemTransform.position,
                       x => nextItemTransform.position = x,
                       destroyedItemPosition, RetweeningTime)
                   .SetEase(Ease.OutCubic).OnComplete(OnRetweenComplete);
            }
            else
            {
                // Nothing sits below the last item, so the list is updated at once without
                // animation.
                _taskItems.Remove(destroyedItem);
                CheckExpandButton();
                ReanchorItems();
            }
        }

        /// <summary>
        /// Runs after the slide-up tween; it rechecks the button, which re-enables or disables
        /// scrolling, and rebuilds the anchor chain.
        /// </summary>
        private void OnRetweenComplete()
        {
            CheckExpandButton();
            ReanchorItems();
        }

        /// <summary>
        /// Rebuilds the vertical layout from `_taskItems` order, starting from `Drag`'s reset
        /// position.
        /// </summary>
        public void ReanchorItems()
        {
            ResetDragPosition();

            // With no items, `Drag`'s bottom is anchored to the panel itself.
            if (_taskItems.Count <= 0)
            {
                NAnchorsSeterUtil.SetBottomAnchor(Drag.GetComponent<UIWidget>(), transform, 1);
                return;
            }

            // First item hangs from `Drag`, each later item from the previous one, so moving
            // `Drag` moves the whole list.
            NAnchorsSeterUtil.SetTopAnchor(_taskItems[0].gameObject.GetComponent<UIWidget>(), Drag.transform, 1);
            for (int i = 1; i < _taskItems.Count; i++)
            {
                var widget = _taskItems[i].gameObject.GetComponent<UIWidget>();
                NAnchorsSeterUtil.SetTopAnchor(widget, _taskItems[i - 1].transform, 0);
            }
            // `Drag`'s bottom follows the last item, so its extent covers all the items for
            // scrolling.
            NAnchorsSeterUtil.SetBottomAnchor(Drag.GetComponent<UIWidget>(), _taskItems[_taskItems.Count - 1].transform, 0);
        }

        /// <summary>
        /// Moves either idle state into the moving state; `MovingState` disables the button
        /// collider, so clicks during the tween can't trigger it again.
        /// </summary>
        private void OnExpandButton()
        {
            _fsmSystem.PerformTransition(Transition.ButtonPressed);
        }
    }
    /// <summary>
    /// Base for panels that can be resynced on demand; `OnShow` and `OnHide` do nothing unless a
    /// subclass overrides them.
    /// </summary>
    public abstract class RefreshablePanel : MonoBehaviour
    {
        public abstract void RefreshPanel();

        #region Screens

        public virtual void OnShow(QUATELOR.Screens.QUATELORScreen screen)
        {

        }
        public virtual void OnHide(QUATELOR.Screens.QUATELORScreen screen)
        {

        }

        #endregion
    }
}
