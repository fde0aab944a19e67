/*
 * Drives the look of a rally slot row. It switches named view-state groups through
 * ViewStateControllerRallySlotItem, toggles user marks and the highlight, and manages folding.
 * RallySlotItem calls SetSlotState, SetOwnerState and SetFleetState on every refresh, and
 * SetUserState only for occupied slots. The folding widget's size callback, hooked in Start,
 * rotates the arrow and fades the speed block and the more-units mark as the row changes size.
 */
using QUATELOR.Common.Helpers.NConstants;
using UnityEngine;

namespace UI.NScreens
{
    public class RallySlotItemVisualController : MonoBehaviour
    {
        [SerializeField] private Transform _foldArrow;
        [SerializeField] private GameObject _commanderMark;
        [SerializeField] private GameObject _slowMark;
        [SerializeField] private UILabel _speedLabel;
        [SerializeField] private UISprite _highlightSprite;
        [SerializeField] private UIWidget _speedContainer;
        [SerializeField] private UIWidget _rightContent;
        [SerializeField] private UIWidget _moreUnitsMark;
        [SerializeField] private UITable _unitItemsTable;
        [SerializeField] private UITable _speedTable;

        [SerializeField] private FoldingWidget _foldingWidget;
        [SerializeField] private ViewStateControllerRallySlotItem _viewController;

        /// <summary>
        /// Heights for the folded row, each extra unit row and a one-row unfolded slot, combined by
        /// GetUnfoldedHeight.
        /// </summary>
        [SerializeField] private int _foldedHeight;
        [SerializeField] private int _heightPerRow;
        [SerializeField] private int _oneRowHeight;
        /// <summary>
        /// Horizontal offset that SetUserState applies to the right content on ally rows.
        /// </summary>
        [SerializeField] private int _contextMenuRightOffset;

        /// <summary>
        /// Fixed colours for the speed label and the row highlight.
        /// </summary>
        private static class Colors
        {
            public static readonly Color NormalSpeed = NColoursHelper.HexToColor("a1cbff");
            public static readonly Color SlowSpeed = NColoursHelper.HexToColor("ff0036");
            public static readonly Color CurrentUserHighlight = NColoursHelper.HexToColor("00FF1280");
            public static readonly Color EnemyCommanderHighlight = NColoursHelper.HexToColor("FF0036DC");
        }

        public void SetSlotState(bool hasUser, int itemsCount)
        {
            var manager = VSM_RallySlotItem.Managers.VSM_RallySlotItem_SlotState;
            var simpleSlotState = hasUser ? RallySlotState.HasUser : RallySlotState.Empty;
            var stateName = RallySettings.SlotStateMap[simpleSlotState];
            // The height is set even for empty slots, where zero items still give the one-row
            // height.
            _foldingWidget.UnfoldedHeight = GetUnfoldedHeight(itemsCount);
            // Empty slots are forced closed without animation.
            if (simpleSlotState != RallySlotState.HasUser) _foldingWidget.SetFold(false, instant: true);
            // Enum values are passed as their names, the strings the view controller switches on.
            SwitchState(manager.ToString(), stateName.ToString());
        }

        public void ToggleFold()
        {
            _foldingWidget.SetFold(!_foldingWidget.Unfolded);
        }
        
        public void FoldInstant()
        {
            if (_foldingWidget.Unfolded) _foldingWidget.SetFold(false, instant: true);
        }

        public void SetOwnerState(RallySlotOwner ownerState)
        {
            var manager = VSM_RallySlotItem.Managers.VSM_RallySlotItem_Owner;
            var stateName = RallySettings.OwnerStateMap[ownerState];
            SwitchState(manager.ToString(), stateName.ToString());
        }

        public void SetFleetState(RallyUserState userState)
        {
            var manager = VSM_RallySlotItem.Managers.VSM_RallySlotItem_Fleet;
            var stateName = RallySettings.FleetStateMap[userState];
            SwitchState(manager.ToString(), stateName.ToString());
        }

        public void SetUserState(bool isCommander, bool isSlow, bool isCurrentUser, bool isAlly, bool isReinforce)
        {
            // Reinforcements show no commander mark.
            _commanderMark.SetActive(isCommander && !isReinforce);
            _slowMark.SetActive(isSlow);

            _speedContainer.gameObject.SetActive(isAlly);
            _speedLabel.color = isSlow ? Colors.SlowSpeed : Colors.NormalSpeed;

            // The highlight appears on your own row or on an enemy commander's row; when both
            // apply, the current-user colour wins.
            var highlightEnabled = isCurrentUser || (isCommander && !isAlly);
            _highlightSprite.gameObject.SetActive(highlightEnabled);

            if (isCurrentUser) _highlightSprite.color = Colors.CurrentUserHighlight;
            else if (isCommander && !isAlly) _highlightSprite.color = Colors.EnemyCommanderHighlight;

            // Keeps the content width while sliding it left by the offset on ally rows. For
            // example, width 200 with offset 40 gives anchors -240 and -40, while enemy rows get
            // -200 and 0.
            var rightOffset = isAlly ? _contextMenuRightOffset : 0;
            _rightContent.leftAnchor.absolute = -_rightContent.width - rightOffset;
            _rightContent.rightAnchor.absolute = -rightOffset;
            // Anchors are reapplied so the new offsets take effect, and the speed table is flagged
            // to reposition on NGUI's next update.
            _rightContent.ResetAnchors();
            _speedTable.repositionNow = true;
        }

        private void SwitchState(string manager, string state)
        {
            _viewController.SwitchIntoState(manager, state);
        }

        private void OnWidgetSizeChanged(float progress)
        {
            // Progress from 0 to 1 turns the arrow from 90 to 0 degrees, raises the speed alpha
            // from 0 to 1, and fades the more-units mark from 0.7 to 0. At 0.5 that gives 45
            // degrees, 0.5 and 0.35.
            var arrowAngle = Mathf.Lerp(90, 0, progress);
            _foldArrow.localRotation = Quaternion.AngleAxis(arrowAngle, Vector3.forward);
            _speedContainer.alpha = progress;
            _moreUnitsMark.alpha = Mathf.Lerp(0.0f, 0.7f, 1 - progress);
        }

        private int GetUnfoldedHeight(int itemsCount)
        {
            // There is at least one row. For example, 9 items in 4 columns give 3 rows and a
            // height of _foldedHeight plus two _heightPerRow, while 0 to 4 items give
            // _oneRowHeight.
            var rows = Mathf.Max(1, Mathf.CeilToInt((float)itemsCount / _unitItemsTable.columns));
            return rows < 2 ? _oneRowHeight : _foldedHeight + _heightPerRow * Mathf.Max(0, rows - 1);
        }

        private void Start()
        {
            // Without a folding widget, the size callback is never hooked.
            if (_foldingWidget == null) return;
            _foldingWidget.WidgetSizeChanged += OnWidgetSizeChanged;
        }
    }
}
