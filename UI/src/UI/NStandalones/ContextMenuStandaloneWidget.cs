/*
 * Shows a popup list of context-menu options next to a world position, slides it in from the left
 * or right, and hides it on a tap or drag outside it. Setup(Parameters) loads the options into the
 * model, which SetupListItems turns into list items; the private Setup then picks a side, places
 * the popup and arrow, and switches the view-state controller into its show states. Hide always
 * fires and clears HiddenHandler before switching to the hide state. Input callbacks registered in
 * OnEnable only set _shouldHide, and LateUpdate does the actual hide.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using static VSM_ContextMenuStandaloneWidget;

namespace UI.NStandalones
{
    public class ContextMenuStandaloneWidget : MonoBehaviour
    {
        /// <summary>
        /// Arguments for one showing of the menu; Id is optional and lets a repeated call with the
        /// same Id while shown act as a toggle.
        /// </summary>
        public class Parameters
        {      
            public string Id;
            public BaseContextMenuOption[] ContextMenuOptions;
            public Vector3 MenuPosition;
            public bool ShowDisabledOptions = true;
            public UIWidget.Pivot Pivot = UIWidget.Pivot.Center;
            public Action HiddenHandler;

            public Parameters(BaseContextMenuOption[] contextMenuOptions, Vector3 menuPosition)
            {
                ContextMenuOptions = contextMenuOptions;
                MenuPosition = menuPosition;
            }
        }

        /// <summary>
        /// Called once by Hide and then cleared, so a handler fires at most once per Setup.
        /// </summary>
        public Action HiddenHandler;

        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private UIWidget _animationContainer;
        [SerializeField] private Transform _leftArrow;
        [SerializeField] private Transform _rightArrow;
        [SerializeField] private Transform _popupContainer;
        [SerializeField] private UIWidget _optionsGridContainerWidget;
        [SerializeField] private QUATELOR.Widgets.Grids.NGridWidget _optionsGrid;
        [SerializeField] private ViewStateControllerContextMenuWidget _viewStateController;
        /// <summary>
        /// Total vertical padding added around the option grid; OnInput also scales it by
        /// lossyScale.y and uses half of it to trim the tappable area top and bottom.
        /// </summary>
        [SerializeField] private int _popupContainerOffsetsSumm = 64;
        [SerializeField] private float _showAnimationTime = 0.5f;
        [SerializeField] private DG.Tweening.Ease _showAnimationEase = DG.Tweening.Ease.InOutExpo;
        [SerializeField] private float _hideAnimationTime = 0.3f;
        [SerializeField] private DG.Tweening.Ease _hideAnimationEase = DG.Tweening.Ease.InOutExpo;

        private string _id;
        private ContextMenuStandaloneWidgetModel _model = new ContextMenuStandaloneWidgetModel();
        private bool _isShown;
        /// <summary>
        /// Set by input callbacks and read in LateUpdate, so the hide happens at the end of the
        /// frame rather than inside the press or drag event.
        /// </summary>
        private bool _shouldHide;

        private ContextMenuStandaloneWidgetListItem[] _listItems;
        private UIWidget _leftArrowWidget;
        private UIWidget _rightArrowWidget;
        private UIWidget _popupContainerWidget;

        private ContextMenuStandaloneWidgetListItem[] ListItems
        {
            // Filled on first access with every list item under the grid, inactive ones included;
            // SetupPopup reads the _listItems field directly and relies on this having run first.
            get { return _listItems ?? (_listItems = _optionsGrid.GetComponentsInChildren<ContextMenuStandaloneWidgetListItem>(true)); }
        }

        private UIWidget LeftArrowWidget
        {
            get { return _leftArrowWidget ?? (_leftArrowWidget = _leftArrow.GetComponent<UIWidget>()); }
        }

        private UIWidget RightArrowWidget
        {
            get { return _rightArrowWidget ?? (_rightArrowWidget = _rightArrow.GetComponent<UIWidget>()); }
        }

        private UIWidget PopupContainerWidget
        {
            get { return _popupContainerWidget ?? (_popupContainerWidget = _popupContainer.GetComponent<UIWidget>()); }
        }

        private UIPanel TargetPanel
        {
            get { return GetComponent<UIPanel>(); }
        }
        
        public void Setup(Parameters parameters)
        {
            // Same non-empty Id while shown: clears _id and returns without rebuilding, so the
            // next call with that Id builds the menu again.
            if (_isShown && !string.IsNullOrEmpty(parameters.Id) && _id == parameters.Id)
            {
                _id = null;
                return;
            }

            _id = parameters.Id;
            _shouldHide = false;
            _model.Setup(parameters.ContextMenuOptions, parameters.ShowDisabledOptions);
            // HiddenHandler is assigned after this call, so if a menu was already shown, its
            // Hide(true) fires the previous handler, not the new one.
            Setup(parameters.MenuPosition, parameters.Pivot);
            HiddenHandler = parameters.HiddenHandler;
        }

        /// <summary>
        /// Returns how many items were set up and not hidden. Item i always shows option i, so the
        /// index passed back in OptionPressedEvent matches the model list even when other items are
        /// hidden.
        /// </summary>
        private int SetupListItems()
        {
            var availableItemsCount = 0;
            var optionsCount = _model.ContextMenuOptions.Count;
            for (var i = 0; i < ListItems.Length; i++)
            {
                if (i >= optionsCount)
                {
                    ListItems[i].Hide();
                    continue;
                }

                var option = _model.ContextMenuOptions.Get(i);
                if (!_model.ShowDisabledOptions && !option.OptionIsAvailable)
                {
                    ListItems[i].Hide();
                    continue;
                }

                availableItemsCount++;
                ListItems[i].Setup(option.OptionTitle, i, option.OptionIsAvailable);
            }
            
            return availableItemsCount;
        }

        private void Setup(Vector3 menuPosition, UIWidget.Pivot pivot)
        {
            // An open menu is closed instantly before the items are rebuilt.
            if (_isShown)
            {
                Hide(true);
            }

            var count = SetupListItems();
            // With no visible option the menu is not shown; if one was open it has already been
            // hidden above.
            if (count == 0)
            {
                return;
            }

            // Only the horizontal part of the pivot matters, so top and bottom variants collapse
            // to Left, Center or Right.
            switch (pivot)
            {
                case UIWidget.Pivot.BottomLeft:
                case UIWidget.Pivot.TopLeft:
                    pivot = UIWidget.Pivot.Left;
                    break;
                case UIWidget.Pivot.Bottom:
                case UIWidget.Pivot.Top:
                    pivot = UIWidget.Pivot.Center;
                    break;
                case UIWidget.Pivot.BottomRight:
                case UIWidget.Pivot.TopRight:
                    pivot = UIWidget.Pivot.Right;
                    break;
            }

            var arrowCorners = _animationContainer.worldCorners;
            var targetPanelCorners = TargetPanel.worldCorners;
            LeftRight enter, exit;
            if (pivot == UIWidget.Pivot.Center)
            {
                // Corners are bottom-left (0) and bottom-right (3). A point farther from the
                // bottom-right corner counts as the left half: on a panel from x 0 to 10, a point
                // at x 3 is 7 from the right and 3 from the left, so the menu opens to the left.
                var isInLeftHalf = (targetPanelCorners[3] - menuPosition).sqrMagnitude > (targetPanelCorners[0] - menuPosition).sqrMagnitude;
                if (isInLeftHalf)
                {
                    _animationContainer.pivot = UIWidget.Pivot.Left;
                    enter = LeftRight.HiddenLeft;
                    exit = LeftRight.Left;
                }
                else
                {
                    _animationContainer.pivot = UIWidget.Pivot.Right;
                    enter = LeftRight.HiddenRight;
                    exit = LeftRight.Right;
                }
            }
            else if (pivot == UIWidget.Pivot.Left)
            {
                _animationContainer.pivot = UIWidget.Pivot.Left;
                enter = LeftRight.HiddenLeft;
                exit = LeftRight.Left;
            }
            else
            {
                _animationContainer.pivot = UIWidget.Pivot.Right;
                enter = LeftRight.HiddenRight;
                exit = LeftRight.Right;
            }
            var isLeftPivot = _animationContainer.pivot == UIWidget.Pivot.Left;
            // Snap to the enter state with zero duration, then tween into the exit state, so the
            // slide always starts from the same side.
            _viewStateController.SwitchIntoState(Managers.LeftRight.ToString(), enter.ToString(), 0f, DG.Tweening.Ease.Flash);
            _viewStateController.SwitchIntoState(Managers.LeftRight.ToString(), exit.ToString(), _showAnimationTime, _showAnimationEase);
            var localPosition = _animationContainer.transform.localPosition;
            // Only x follows the touch; vertical placement is done by the two ClampWidgetPositionY
            // calls below.
            localPosition.x = transform.InverseTransformPoint(menuPosition).x;
            _animationContainer.transform.localPosition = localPosition;

            SetupPopup(menuPosition, arrowCorners);
            var arrow = isLeftPivot ? _leftArrow : _rightArrow;
            var widget = isLeftPivot ? LeftArrowWidget : RightArrowWidget;
            QUATELORHelper.ClampWidgetPositionY(widget, menuPosition, arrowCorners, arrow);
            _scrollView.OnContentRefreshed();
            _isShown = true;
            _viewStateController.SwitchIntoState(Managers.ShowHide.ToString(), ShowHide.Show.ToString(), _showAnimationTime, _showAnimationEase);
        }

        /// <summary>
        /// Passing true uses zero duration instead of _hideAnimationTime.
        /// </summary>
        public void Hide(bool instantly = false)
        {
            HiddenHandler.NullCheckInvoke();
            HiddenHandler = null;
            _isShown = false;
            _viewStateController.SwitchIntoState(Managers.ShowHide.ToString(), ShowHide.Hide.ToString(), instantly ? 0f : _hideAnimationTime, _hideAnimationEase);
        }

        private void SetupPopup(Vector3 touchWorldPosition, Vector3[] panelWorldCorners)
        {
            // Lets the grid place every list item, hidden ones included, in a single line.
            _optionsGrid.maxPerLine = _listItems.Length;
            _optionsGrid.Reposition();
            // The popup fits the grid plus padding but never exceeds the animation container: a
            // 300 grid with 64 padding gives 364, which a 320 container caps at 320.
            PopupContainerWidget.height = Mathf.Clamp(_optionsGridContainerWidget.height + _popupContainerOffsetsSumm, 0, _animationContainer.height);
            QUATELORHelper.ClampWidgetPositionY(PopupContainerWidget, touchWorldPosition, panelWorldCorners, _popupContainer);
        }

        /// <summary>
        /// Paired with OnDisable, so list-item and UICamera handlers are attached only while the
        /// component is enabled.
        /// </summary>
        private void OnEnable()
        {
            var items = ListItems;
            foreach (var item in items)
            {
                item.OptionPressedEvent += OnOptionPressed;
            }

            UICamera.onPress += OnUICameraPress;
            UICamera.onDragStart += OnUICameraDragStart;
        }

        private void LateUpdate()
        {
            if (!_shouldHide)
            {
                return;
            }

            Hide();
            _shouldHide = false;
        }

        private void OnUICameraPress(GameObject go, bool state)
        {
            OnInput(state);
        }

        private void OnInput(bool state)
        {
            if (!_isShown)
            {
                return;
            }

            // Press-down (state true) is ignored below; only a release is hit-tested.
            var popupContainerCorners = PopupContainerWidget.worldCorners;
            var lastWorldPosition = UICamera.lastWorldPosition;
            var offset = transform.lossyScale.y * _popupContainerOffsetsSumm;
            
            if (state)
            {
                return;
            }
            // A release inside the popup, shrunk by half the scaled padding at top and bottom,
            // keeps the menu open. For example, a lossyScale.y of 0.002 gives 0.128, so 0.064 is
            // trimmed from each edge.
            if (popupContainerCorners[0].x < lastWorldPosition.x && popupContainerCorners[0].y + offset / 2f < lastWorldPosition.y
                && popupContainerCorners[2].x > lastWorldPosition.x && popupContainerCorners[2].y - offset / 2f > lastWorldPosition.y)
            {
                return;
            }

            _shouldHide = true;
        }

        private void OnDisable()
        {
            var items = ListItems;
            foreach (var item in items)
            {
                item.OptionPressedEvent -= OnOptionPressed;
            }

            UICamera.onPress -= OnUICameraPress;
            UICamera.onDragStart -= OnUICameraDragStart;
        }
        
        private void OnUICameraDragStart(GameObject go)
        {
            var menuRoot = transform;
            var ancestor = go.transform;
            // Walks up from the dragged object; a drag that starts anywhere under this menu keeps
            // it open, and any other drag closes it.
            do
            {
                if (ancestor == menuRoot)
                {
                    return;
                }
                ancestor = ancestor.parent;
            } 
            while (ancestor != null);
            _shouldHide = true;
        }

        private void OnOptionPressed(int index)
        {
            var option = _model.ContextMenuOptions.Get(index);
            // Only an available option closes the menu; an unavailable one still gets
            // OnOptionPressed, but the menu stays open.
            if (option.OptionIsAvailable)
            {
                Hide(true);
            }
            option.OnOptionPressed();
        }

        private void OnBackBtnPressed()
        {
            Hide();
        }
    }
}
