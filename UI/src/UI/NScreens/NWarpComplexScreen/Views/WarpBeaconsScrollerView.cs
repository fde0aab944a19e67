/*
 * Shows a scrollable row of warp beacon cells and a carousel (MerryGoRoundWidget) of content views
 * that move through those cells' content transforms as the warp slot queue advances. On activation
 * it creates any missing cells and rebuilds the carousel. It then fades in under an input-lock tag
 * on UICamera.RequiredTags, unpauses the carousel and may open the lost-units subscreen. Events
 * from the view model drive stepping, slot count changes and premium lock state, while carousel
 * events activate, deactivate and reconfigure content views. Tapping a cell's info centers the
 * scroll view on it, records the request and raises OnInfoRequested; the next deactivation hides
 * that cell during fade-out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Screens;
using QUATELOR.StaticHelpers;
using QUATELOR.Widgets;
using QUATELOR.Widgets.Tables;
using SA.Shared.Logic.Modules.UserLogic.TWC;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NWarpComplexScreen.ViewModels;
using UI.NSubScreens.NTwcWarpLostSubScreen;
using UnityEngine;

namespace UI.NScreens.NWarpComplexScreen.Views
{
    public sealed class WarpBeaconsScrollerView : ViewBase<WarpBeaconsScrollerViewModel, WarpBeaconsScrollerViewParams>, IMasterAnimationWidget
    {
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private NTableWrapper _tableWrapperScrollView;
        [SerializeField] private NTableWrapper _tableWrapperWarpCells;
        [SerializeField] private MerryGoRoundWidget _merryGoRoundCellsContent;

        [SerializeField] private GameObject _warpBeaconCellPrefab;

        [SerializeField] private WidgetAlphaAnimationWidget _alphaAnimationWidget;

        [SerializeField] private float _showAnimationDelay = 0.4f;
        [SerializeField] private float _showAnimationTime = 0.5f;
        [SerializeField] private Ease _showAnimationEase = Ease.OutQuad;

        [SerializeField] private float _hideAnimationTime = 0.4f;
        [SerializeField] private Ease _hideAnimationEase = Ease.OutQuad;

        /// <summary>
        /// Added to UICamera.RequiredTags during the fade-in and after an info tap. It is removed
        /// by the show and hide completion callbacks and on deinitialize; RemoveAll clears every
        /// copy if it was added more than once.
        /// </summary>
        private const string WorkaroundInputLockTag = "ViewWarpBeaconsScrollerInputLock";
        private List<WarpBeaconCellView> _warpBeaconCells;
        /// <summary>
        /// Maps each carousel target to its content view. It stays null until RefreshMerryGoRound
        /// first runs and is rebuilt each time new cells are instantiated.
        /// </summary>
        private Dictionary<MerryGoRoundTargetWidget, WarpBeaconCellContentView> _warpBeaconCellsContent;
        /// <summary>
        /// Counted down in LateUpdate and never reset, so only the first two LateUpdate calls of
        /// this component refresh the scroll view.
        /// </summary>
        private int _scrollViewPositionResetWorkaround = 2;

        /// <summary>
        /// Read from the view model on activation and updated by PremiumSlotIsLockedChanged;
        /// NewPositionWasSet passes its negation to the last slot's content.
        /// </summary>
        private bool _isPremiumLocked;

        public event Action ShowRepairWorkshopRequested = () => { };

        /// <summary>
        /// True while the lost-units subscreen is open, so ShouldShowLostContentScreen refuses to
        /// open it again; the BackFromSubscreen callback clears it.
        /// </summary>
        private bool _isInsideLostSubscreen;

        /// <summary>
        /// Holds the arguments of the latest accepted info tap so DeactivatedAnimation can hide
        /// that content and its cell during fade-out and show them again afterwards.
        /// </summary>
        private class CellInfoRequest
        {
            public WarpBeaconCellContentViewModel ViewModel;
            public WarpBeaconCellContentView View;
            public Transform Transform;

            public CellInfoRequest(WarpBeaconCellContentViewModel viewModel, WarpBeaconCellContentView view, Transform transform)
            {
                ViewModel = viewModel;
                View = view;
                Transform = transform;
            }
        }

        /// <summary>
        /// Null unless OnCellInfoRequested passed its guards; cleared in the hide animation's
        /// completion callback.
        /// </summary>
        private WarpBeaconsScrollerView.CellInfoRequest _cellInfoRequest;

        public event Action<WarpBeaconCellContentViewModel, WarpBeaconCellContentView, Transform> OnInfoRequested;
        public event Action OnLastCellAnimated;

        /// <summary>
        /// Copied from ViewParams.BackFromInfo on activation. When true, the fade-in is delayed,
        /// the bounds restriction is skipped, and setup steps look for the slot matching
        /// ViewParams.FlightId.
        /// </summary>
        private bool _isBackFromWarpBeaconInfo;
        /// <summary>
        /// Set only by setup steps after returning from info, to the content and cell whose filled
        /// slot has ViewParams.FlightId; this class never clears them.
        /// </summary>
        public WarpBeaconCellContentView BackFromInfoCellContent { get; private set; }
        public WarpBeaconCellView BackFromInfoCell { get; private set; }

        /// <summary>
        /// Refreshes the cell table first and then the outer scroll table, then notifies the scroll
        /// view. With resetToLastPosition the position is saved before the rebuild and restored
        /// after it, so the relayout does not move the scroll.
        /// </summary>
        public void RefreshScrollView(bool resetToLastPosition)
        {
            if (resetToLastPosition)
                _scrollView.SavePosition();

            _tableWrapperWarpCells.RefreshWithTable();
            _tableWrapperScrollView.RefreshWithTable();
            _scrollView.OnContentRefreshed(null);

            if (resetToLastPosition)
                _scrollView.RestorePosition(true, true);
        }

        public void BackFromSubscreen()
        {
            _isInsideLostSubscreen = false;
            _merryGoRoundCellsContent.Unpause();
        }

        public void ResetScrollView()
        {
            RefreshScrollView(false);
        }

        /// <summary>
        /// Pauses the carousel and logs every unit of the cached contents as "Id=Count;" pairs; for
        /// example, ids 5 and 7 with counts 1 and 3 give "5=1;7=3;". It then opens the TwcWarpLost
        /// screen with only the unused contents, and that screen calls BackFromSubscreen to
        /// unpause.
        /// </summary>
        public void TryShowLostContentScreen()
        {
            if (!ShouldShowLostContentScreen()) return;

            _merryGoRoundCellsContent.Pause();

            var contents = ViewModel.CachedForLostSubscreenContents;
            var equipment = string.Empty;

            for (int i = 0; i < contents.Count; i++)
                for (int j = 0; j < contents[i].Units.Count; j++)
                    equipment += $"{contents[i].Units[j].Id}={contents[i].Units[j].Count};";

            MelveLia.UnityLogClient.LogManager.SendCustomLogMessage("Units", "Lost", equipment);
            QUATELORSystem.Instance.ShowScreen(ScreenType.TwcWarpLost,
                new WarpLostSubScreenParameters(new WarpLostScreenViewModel(contents.Where(q => !q.IsUsed).ToList()),
                    BackFromSubscreen));

            _isInsideLostSubscreen = true;
        }

        /// <summary>
        /// Besides refusing while the subscreen is open, the case with nothing to show unpauses a
        /// paused carousel, so a pause taken during activation does not stay in place.
        /// </summary>
        private bool ShouldShowLostContentScreen()
        {
            if (_isInsideLostSubscreen)
                return false;

            if (!ViewModel.LostSubscreenHasSomethingToShow)
            {
                if (_merryGoRoundCellsContent.IsPaused)
                    _merryGoRoundCellsContent.Unpause();

                return false;
            }

            return true;
        }

        /// <summary>
        /// Restores the secondary position stored by SavePositionSecondary(8f) in OnDeactivated.
        /// </summary>
        public void ApplyRestoreScrollView()
        {
            _scrollView.RestorePositionSecondary();
        }

        /// <summary>
        /// The cell list is created once; cells accumulate across activations and are not destroyed
        /// by this class.
        /// </summary>
        protected override void OnInitialized()
        {
            _warpBeaconCells = new List<WarpBeaconCellView>();
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.OnPremiumSlotIsLockedChanged += PremiumSlotIsLockedChanged;
            ViewModel.OnWarpSlotsQueueChanged += WarpSlotsQueueChanged;
            ViewModel.OnWarpSlotsAmountChanged += WarpSlotsAmountChanged;

            _merryGoRoundCellsContent.OnTargetHidden += TargetHidden;
            _merryGoRoundCellsContent.OnLastStepStarted += LastStepStarted;
            _merryGoRoundCellsContent.OnNewStepStarted += NewStepStarted;
            _merryGoRoundCellsContent.OnNewPositionWasSet += NewPositionWasSet;

            _scrollView.OnCenteringClosingIn += CenteringClosedInOnFinish;
        }

        protected override void Unsubscribe()
        {
            ViewModel.OnPremiumSlotIsLockedChanged -= PremiumSlotIsLockedChanged;
            ViewModel.OnWarpSlotsQueueChanged -= WarpSlotsQueueChanged;
            ViewModel.OnWarpSlotsAmountChanged -= WarpSlotsAmountChanged;

            _merryGoRoundCellsContent.OnTargetHidden -= TargetHidden;
            _merryGoRoundCellsContent.OnLastStepStarted -= LastStepStarted;
            _merryGoRoundCellsContent.OnNewStepStarted -= NewStepStarted;
            _merryGoRoundCellsContent.OnNewPositionWasSet -= NewPositionWasSet;

            _scrollView.OnCenteringClosingIn -= CenteringClosedInOnFinish;
        }

        /// <summary>
        /// The flags are read first because InstantRefresh (through NewStepStarted) and
        /// ActivatedAnimation use them. The last line keeps the carousel paused when a lost
        /// subscreen is pending. Otherwise the check unpauses the carousel that ActivatedAnimation
        /// just paused, so it runs during the fade-in.
        /// </summary>
        protected override void OnActivated(bool instantly)
        {
            _isBackFromWarpBeaconInfo = ViewModel.ViewParams.BackFromInfo;
            _isPremiumLocked = ViewModel.IsPremiumLocked;

            InstantRefresh();
            ActivatedAnimation();

            if (ShouldShowLostContentScreen()) _merryGoRoundCellsContent.Pause();
        }

        /// <summary>
        /// Deactivates cells and contents, then saves both scroll positions for the next activation
        /// and resets the carousel's step counter before fading out.
        /// </summary>
        protected override void OnDeactivated(bool instantly)
        {
            DeactivateCells();
            DeactivateCellsContent();

            _scrollView.SavePosition();
            _scrollView.SavePositionSecondary(8f);

            _merryGoRoundCellsContent.ResetStepsCounter();

            DeactivatedAnimation();
        }

        /// <summary>
        /// Content views are deinitialized only if the carousel was ever built, and any leftover
        /// input-lock tag is cleared.
        /// </summary>
        protected override void OnDeinitialized()
        {
            if (_warpBeaconCellsContent != null)
            {
                _warpBeaconCellsContent.Values.ForEach(cellContent => cellContent.Deinitialize());
            }

            UICamera.RequiredTags.RemoveAll(q => q == WorkaroundInputLockTag);
        }

        /// <summary>
        /// Disables the spring panel and restores the saved position without animation. It then
        /// adds the input lock, enables the object and pauses the carousel for the fade from alpha
        /// 0 to 1.
        /// </summary>
        private void ActivatedAnimation()
        {
            var springPanel = _scrollView.SpringPanel;
            if (springPanel != null)
            {
                springPanel.enabled = false;
            }
            
            _scrollView.RestorePosition(false, false);

            UICamera.RequiredTags.Add(WorkaroundInputLockTag);
            gameObject.SetActive(true);
            _merryGoRoundCellsContent.Pause();

            var animation = _alphaAnimationWidget;

            animation.Setup(_showAnimationTime, _showAnimationEase,
                () =>
                {
                    UICamera.RequiredTags.RemoveAll(q => q == WorkaroundInputLockTag);
                    if (!_isBackFromWarpBeaconInfo)
                    {
                        _scrollView.RestrictWithinBounds(false, true, false);
                    }

                    _merryGoRoundCellsContent.Unpause();

                    TryShowLostContentScreen();
                },
                () => { UICamera.RequiredTags.RemoveAll(q => q == WorkaroundInputLockTag); });

            animation.SetTo(0f);
            // The 0.4 second default delay applies only when returning from info; otherwise the
            // fade starts at once.
            animation.AnimateTo(1f, _isBackFromWarpBeaconInfo ? _showAnimationDelay : 0f);
        }

        /// <summary>
        /// For a pending info request, the tapped content and the cell with the same FlightId are
        /// hidden at once so they take no part in the fade to alpha 0.
        /// </summary>
        private void DeactivatedAnimation()
        {
            Transform contentTransform = null;
            GameObject cellGameObject = null;
            
            if (_cellInfoRequest != null)
            {
                contentTransform = _cellInfoRequest.Transform;

                if (contentTransform != null)
                {
                    contentTransform.gameObject.SetActive(false);
                }

                var cell = _warpBeaconCells.FirstOrDefault(q => q.FlightId == _cellInfoRequest.ViewModel.FlightId);
                cellGameObject = cell != null ? cell.GameObject : null;

                if (cellGameObject != null)
                {
                    cellGameObject.SetActive(false);
                }
            }

            var animation = _alphaAnimationWidget;
            animation.Setup(_hideAnimationTime, _hideAnimationEase, () =>
            {
                gameObject.SetActive(false);

                UICamera.RequiredTags.RemoveAll(q => q == WorkaroundInputLockTag);

                if (contentTransform != null)
                {
                    contentTransform.gameObject.SetActive(true);
                }

                if (cellGameObject != null)
                {
                    cellGameObject.SetActive(true);
                }

                var springPanel = _scrollView.SpringPanel;
                if (springPanel != null && springPanel.enabled)
                {
                    springPanel.Finish();
                }
                
                _cellInfoRequest = null;
            }, null);

            animation.SetTo(1f);
            animation.AnimateTo(0f, 0f);
        }

        /// <summary>
        /// Keeps the scroll position across the rebuild caused by a slot count change.
        /// </summary>
        private void WarpSlotsAmountChanged(int newAmountOfSlots)
        {
            _scrollView.SavePosition();
            InstantRefresh();
            _scrollView.RestorePosition(true, true);
        }

        /// <summary>
        /// The carousel is stepped past the content entries that have no cell and is then set up
        /// with as many slots as both lists share. For example, 5 content params and 3 cells give
        /// Step(2) and Setup(3); 2 params and 3 cells give no step and Setup(2).
        /// </summary>
        private void InstantRefresh()
        {
            RefreshWarpBeaconCells();
            ActivateCells();
            _merryGoRoundCellsContent.ResetStepsCounter();

            var amountOfCells = ViewModel.WarpBeaconCellViewModels.Count;
            var amountOfSlotsNow = ViewModel.WarpBeaconCellContentViewModelParams.Count;
            if (amountOfSlotsNow > amountOfCells)
                _merryGoRoundCellsContent.Step(amountOfSlotsNow - amountOfCells, false);

            int merryGoRoundSlotsAmount = Mathf.Min(amountOfSlotsNow, amountOfCells);
            _merryGoRoundCellsContent.Setup(merryGoRoundSlotsAmount);
        }

        /// <summary>
        /// An empty cell list is ignored; otherwise the carousel advances by one step.
        /// </summary>
        private void WarpSlotsQueueChanged()
        {
            if (ViewModel.WarpBeaconCellViewModels.Count == 0)
                return;

            _merryGoRoundCellsContent.Step(false);
        }

        /// <summary>
        /// The premium slot is taken to be the last warp slot (index Count - 1); when no content
        /// sits at that position, nothing else happens.
        /// </summary>
        private void PremiumSlotIsLockedChanged(bool isPremiumLocked)
        {
            _isPremiumLocked = isPremiumLocked;

            var slotNumber = ViewModel.WarpSlots.Count - 1;

            var cellContent = _merryGoRoundCellsContent.GetAtPosition(slotNumber);
            if (cellContent == null) return;

            _warpBeaconCellsContent[cellContent].SetupMainViewState(true, isPremiumLocked, false);
        }

        private void NewStepStarted(int index, MerryGoRoundTargetWidget element, bool isFromSetup)
        {
            // Carousel indexes beyond the content params are ignored.
            if (ViewModel.WarpBeaconCellContentViewModelParams.Count <= index)
                return;

            var viewModelCellParams = ViewModel.WarpBeaconCellContentViewModelParams.Get(index);
            var viewCell = _warpBeaconCellsContent[element];

            // Only during setup after returning from info, the content and cell whose filled slot
            // has the stored FlightId are recorded. _warpBeaconCells[index] requires index to be
            // below the cell count.
            if (_isBackFromWarpBeaconInfo && isFromSetup)
            {
                var isFilled = viewModelCellParams.WarpSlotContents != null && viewModelCellParams.WarpSlotContents.IsFilled;
                if (isFilled && ViewModel.ViewParams.FlightId == viewModelCellParams.WarpSlotContents.FlightId)
                {
                    BackFromInfoCellContent = viewCell;
                    BackFromInfoCell = _warpBeaconCells[index];
                }
            }

            ActivateViewCellContent(viewCell, viewModelCellParams);

            // The circle rotations are copied from ViewParams onto every newly stepped content.
            viewCell.CircleBlue.rotation = ViewModel.ViewParams.CircleBlueRotation;
            viewCell.CirclePurple.rotation = ViewModel.ViewParams.CirclePurpleRotation;
        }

        /// <summary>
        /// Negative indexes are ignored. Only the last slot is marked as such and keeps the
        /// caller's animation choice; other positions always apply immediately. With 4 warp slots,
        /// index 3 may animate, while index 1 is set at once.
        /// </summary>
        private void NewPositionWasSet(int index, MerryGoRoundTargetWidget target, bool immediately)
        {
            var slotNumber = ViewModel.WarpSlots.Count - 1;
            if (index < 0) return;

            immediately = index == slotNumber ? immediately : true;
            _warpBeaconCellsContent[target].SetupMainViewState(index == slotNumber, !_isPremiumLocked, immediately);
        }


        /// <summary>
        /// Cells are only ever added. With 3 existing cells and 5 view models, indexes 3 and 4 are
        /// instantiated, and the table and carousel are then rebuilt. Equal counts only refresh the
        /// table and keep the carousel.
        /// </summary>
        private void RefreshWarpBeaconCells()
        {
            if (_warpBeaconCells.Count == ViewModel.WarpBeaconCellViewModels.Count)
            {
                RefreshScrollView(true);
                return;
            }

            for (int i = _warpBeaconCells.Count; i < ViewModel.WarpBeaconCellViewModels.Count; i++)
            {
                InstantiateCell(ViewModel.WarpBeaconCellViewModels.Get(i));
            }

            RefreshScrollView(true);
            RefreshMerryGoRound();
        }


        /// <summary>
        /// Builds a fresh dictionary from every cell's content transform and initializes each new
        /// content view; the previous dictionary's views are not deinitialized here.
        /// </summary>
        private void RefreshMerryGoRound()
        {
            var cellsTransform = _warpBeaconCells.Select(x => x.ContentTrasform).ToArray();
            _warpBeaconCellsContent = _merryGoRoundCellsContent.Init<WarpBeaconCellContentView>(cellsTransform);

            _warpBeaconCellsContent.Values.ForEach(cellContent => cellContent.Initialize());
        }

        /// <summary>
        /// The new cell is parented to the cell table container and parked at the hidden position
        /// until the table refresh lays it out.
        /// </summary>
        private void InstantiateCell(WarpBeaconCellViewModel viewModel)
        {
            var cellParent = _tableWrapperWarpCells.Container.gameObject;
            var result = NGUITools.AddChild(cellParent, _warpBeaconCellPrefab);
            var cell = result.GetComponent<WarpBeaconCellView>();
            cell.transform.localPosition = CommonUIHelper.HiddenPosition;
            cell.Initialize(viewModel);
            _warpBeaconCells.Add(cell);
        }

        private void ActivateViewCellContent(WarpBeaconCellContentView cellContent,
            WarpBeaconCellContentViewParams modelParams)
        {
            cellContent.Activate(modelParams);
            // Removing before adding keeps exactly one handler when the same content view is
            // activated again on later steps.
            cellContent.OnInfoRequested -= OnCellInfoRequested;
            cellContent.OnInfoRequested += OnCellInfoRequested;
            cellContent.ShowRepairWorkshopRequested -= OnShowRepairWorkshopRequested;
            cellContent.ShowRepairWorkshopRequested += OnShowRepairWorkshopRequested;
        }

        /// <summary>
        /// Taps are ignored while the carousel is paused or moving, or when ViewParams.CanEnterInfo
        /// is false. The stored FlightId is what NewStepStarted matches after returning from info.
        /// </summary>
        private void OnCellInfoRequested(WarpBeaconCellContentViewModel vm, WarpBeaconCellContentView contentView,
            Transform contentTransform)
        {
            if (_merryGoRoundCellsContent.IsPaused || _merryGoRoundCellsContent.IsWorking) return;
            if (!ViewModel.ViewParams.CanEnterInfo) return;

            ViewModel.ViewParams.FlightId = contentView.FlightId;
            _cellInfoRequest = new CellInfoRequest(vm, contentView, contentTransform);
            
            _scrollView.CenterOnWidget(contentTransform.GetComponent<UIWidget>(), false, new Vector2(27f, 0), false, UIWidget.Pivot.TopLeft, 12f);

            // This lock is removed by the hide animation's completion callback or on deinitialize.
            UICamera.RequiredTags.Add(WorkaroundInputLockTag);

            var info = _cellInfoRequest;
            OnInfoRequested.SafeInvoke(info.ViewModel, info.View, info.Transform);
        }

        private void OnShowRepairWorkshopRequested()
        {
            ShowRepairWorkshopRequested();
        }


        private void CenteringClosedInOnFinish()
        {
        }
        

        /// <summary>
        /// When the carousel starts its last step, listeners are notified and the view model's
        /// history is cleared.
        /// </summary>
        private void LastStepStarted()
        {
            OnLastCellAnimated.SafeInvoke();
            ViewModel.ClearHistory();
        }

        /// <summary>
        /// Content that leaves the carousel's visible targets is deactivated.
        /// </summary>
        private void TargetHidden(MerryGoRoundTargetWidget target)
        {
            _warpBeaconCellsContent[target].Deactivate();
        }

        private void ActivateCells()
        {
            if (_warpBeaconCells == null) return;

            // Each cell takes the warp slot at its own index, so WarpSlots must have at least as
            // many entries as there are cells.
            for (int i = 0; i < _warpBeaconCells.Count; i++)
            {
                var slotContent = ViewModel.WarpSlots[i];
                var view = _warpBeaconCells[i];
                view.Activate(new WarpBeaconCellViewParams(slotContent));
            }
        }

        private void DeactivateCells()
        {
            if (_warpBeaconCells == null) return;
            _warpBeaconCells.ForEach(cell => cell.Deactivate());
        }

        private void DeactivateCellsContent()
        {
            if (_warpBeaconCellsContent == null) return;

            _warpBeaconCellsContent.Values.ForEach(content => content.Deactivate());
        }

        private void LateUpdate()
        {
            // Only the first two LateUpdate calls refresh the scroll view, without saving or
            // restoring its position.
            if (_scrollViewPositionResetWorkaround > 0)
            {
                _scrollViewPositionResetWorkaround--;
                RefreshScrollView(false);
            }
        }
    }
}
