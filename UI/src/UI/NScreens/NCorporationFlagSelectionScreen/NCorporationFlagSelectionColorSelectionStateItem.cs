/*
 * Handles the color picking mode of one flag color. While enabled, it listens to the wrap content
 * widget. Each newly centered pre-color item recolors the attached color item, but only while the
 * owning right panel item is in its selected state. LastColor follows the chosen color, and Exit
 * or the exit button passes it to the action set by SetAction. SetCenterOffset gives the wrap
 * content widget and the centering helper the same offset.
 */
using System;
using UnityEngine;
using Core.Utilities.Extensions;
using UI.NWidgets;

namespace UI.NScreens.NCorporationFlagSelectionScreen
{
    public class NCorporationFlagSelectionColorSelectionStateItem : MonoBehaviour
    {
        #region Serialization

        protected NCorporationFlagSelectionColorItem ColorItem;

        [SerializeField]
        protected NCenterOnChild CenterOnChild;
        [SerializeField]
        protected UIButton ExitModeButton;
        [SerializeField]
        private NWrapContentIosControllerEmulationWidget _wrapContentIosControllerEmulationWidget;
        #endregion

        #region Private members
        /// <summary>
        /// Receives the final color from Exit; while it is null, Exit does nothing.
        /// </summary>
        Action<Color> _pressAction;
        /// <summary>
        /// The previously centered item, unselected when a different color is centered.
        /// </summary>
        NCorporationFlagSelectionPreColorItem _lastCenteredObject;
        #endregion

        #region Public members
        public NCorporationFlagSelectionRightPanelItem RightPanelItem;
        public Color LastColor { get; private set; }
        #endregion

        protected void OnEnable()
        {
            _wrapContentIosControllerEmulationWidget.OnNewItemCentered += OnCenterCallback;
            ExitModeButton.onClick.AddIfNotPresent(OnExitButtonPressed);
        }

        public void SetCenterOffset(Vector3 offset)
        {
            _wrapContentIosControllerEmulationWidget.SetCenterOffset(offset);
            CenterOnChild.SetCenterOffset(offset);
        }

        /// <summary>
        /// Centering events are ignored until this is called; LastColor starts at the item's
        /// current color.
        /// </summary>
        public void SetColorItem(NCorporationFlagSelectionColorItem colorItem)
        {
            ColorItem = colorItem;
            LastColor = colorItem.GetColor();
        }

        /// <summary>
        /// Returns early when nothing is centered, when the state is not selected, when the object
        /// has no pre-color component, or when its color equals LastColor. So re-centering the same
        /// color does not unselect anything.
        /// </summary>
        void OnCenterCallback(Transform centeredObject)
        {
            if (centeredObject == null || ColorItem == null)
                return;
            if (!RightPanelItem.IsStateSelected)
                return;
            
            NCorporationFlagSelectionPreColorItem locObject = centeredObject.GetComponent<NCorporationFlagSelectionPreColorItem>();
            if (locObject == null)
                return;

            if (LastColor == locObject.CurrentColor)
                return;

            if (_lastCenteredObject != null)
            {
                _lastCenteredObject.Unselect();
            }
            _lastCenteredObject = locObject;
            
            // The swatch is shown with alpha forced to 1, while LastColor keeps the original
            // alpha. For example, a color with alpha 0.5 is displayed opaque but is compared and
            // passed on with 0.5.
            Color locColor = new Color(locObject.CurrentColor.r, locObject.CurrentColor.g, locObject.CurrentColor.b, 1);
            ColorItem.SetColor(locColor);
            LastColor = _lastCenteredObject.CurrentColor;
        }

        /// <summary>
        /// Mirrors OnEnable, so a disabled item stops reacting to centering and to exit presses.
        /// </summary>
        protected void OnDisable()
        {
            _wrapContentIosControllerEmulationWidget.OnNewItemCentered -= OnCenterCallback;
            ExitModeButton.onClick.RemoveIfPresent(OnExitButtonPressed);
        }

        void OnColorItemPressed(Color color)
        {
            if(_pressAction != null)
            {
                _pressAction(color);
            }
        }

        public void Exit()
        {
            if (_pressAction != null)
            {
                _pressAction(LastColor);
            }
        }

        void OnExitButtonPressed()
        {
            Exit();
        }

        public void SetAction(Action<Color> pressAction, Action exitAction)
        {
            _pressAction = pressAction;
        }
    }
}
