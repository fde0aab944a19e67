/*
 * Displays one unit type's icon, count, selected quantity and selection border, and reports taps
 * through OnUnitPressed. Activate stores the UnitInfo, redraws, hooks the button and shows the
 * object; Deactivate reverses each of these and clears the cached data. UnitParams are looked up
 * by Id on first use and cached, and the cache is dropped when a unit with a different Id is
 * activated. The selection border (Select/Deselect) and the selected quantity (SetSelection) are
 * set independently of each other.
 */
using System;
using Core.Utilities.Extensions;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Utilities;
using UI.Helpers;
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using UnityEngine;

namespace UI.NWidgets.V2
{
    [RequireComponent(typeof(NWContextUnitItem))]
    public sealed class NWidgetUnitSimpleItem : MonoBehaviour
    {
#region Events

        public event Action<NWidgetUnitSimpleItem> OnUnitPressed;

#endregion

#region Properties

        public bool IsSelected { get; private set; }
        public bool IsActivated { get; private set; }

        /// <summary>
        /// TypeId and Count read _unitInfo directly, so call them only while the item is activated.
        /// UnitParams, by contrast, returns null when no unit is set.
        /// </summary>
        public string TypeId => _unitInfo.Id;
        public int Count => _unitInfo.Count;

        public UnitParams UnitParams
        {
            get
            {
                if (_unitInfo == null)
                    return null;
                // The lookup by TypeId runs only once; later reads return the cached params until
                // Activate or Deactivate clears them.
                return _unitParams ?? (_unitParams = GameParams.Instance.GetUnitParams(TypeId));
            }
        }

        public UISprite BlurSprite => ViewContext.SpriteBlur;

        private NWContextUnitItem ViewContext => _viewContext ?? (_viewContext = GetComponent<NWContextUnitItem>());

#endregion

#region VarPrivate

        private UnitInfo _unitInfo;
        private UnitParams _unitParams;
        private NWContextUnitItem _viewContext;

#endregion

#region Methods

        /// <summary>
        /// Hides the selected-quantity container and the border so that a fresh item starts
        /// unselected.
        /// </summary>
        public void Awake()
        {
            ViewContext.ContainerQuantitySelected.SetActive(false);
            ViewContext.SelectionBorder.gameObject.SetActive(false);
        }

        /// <summary>
        /// The supplied params are stored after the base Activate has run, so they replace whatever
        /// the Id check kept. The caller must pass params that match unitInfo.
        /// </summary>
        public void Activate(UnitInfo unitInfo, UnitParams unitParams)
        {
            Activate(unitInfo);

            _unitParams = unitParams;
        }

        public void Activate(UnitInfo unitInfo)
        {
            // check that cached unitParams are suitable for given unitInfo
            if (_unitParams != null && _unitParams.Id != unitInfo.Id)
                _unitParams = null;

            // Set before UpdateWidget because UpdateWidget returns early while _unitInfo is null.
            _unitInfo = unitInfo;

            UpdateWidget();

            // AddIfNotPresent lets Activate be called repeatedly without stacking duplicate click
            // handlers.
            ViewContext.Button.onClick.AddIfNotPresent(ButtonPressedHandler);

            IsActivated = true;
            gameObject.SetActive(true);
        }

        public void Deactivate()
        {
            ViewContext.Button.onClick.RemoveIfPresent(ButtonPressedHandler);

            _unitInfo = null;
            _unitParams = null;

            IsActivated = false;
            gameObject.SetActive(false);
        }

        /// <summary>
        /// A count of zero or less hides the container and leaves the label unchanged. For example,
        /// 1500 shows the container with the count formatted using comma grouping.
        /// </summary>
        public void SetSelection(int count, bool instantly)
        {
            var hasSelection = count > 0;
            ViewContext.ContainerQuantitySelected.SetActive(hasSelection);
            if (!hasSelection)
                return;
            ViewContext.LabelQuantitySelected.text = ValueFormatHelper.ApplyFormatLong(count, NFormatHelperEnums.ValueFormatLong.DivideWithCommas);
        }

        /// <summary>
        /// Выделить кнопку с юнитом. 
        /// </summary>
        public void Select()
        {
            SetSelectionState(true);
        }

        /// <summary>
        /// Убрать выделение с кнопки с юнитом.
        /// </summary>
        public void Deselect()
        {
            SetSelectionState(false);
        }

        public void Refresh(bool instantly = false)
        {
            UpdateWidget();
        }

        private void ButtonPressedHandler() => OnUnitPressed.SafeInvoke(this);

        private void OnDataChanged() => UpdateWidget();

        /// <summary>
        /// Each redraw hides the selected-quantity container and resets its label to 0. Because
        /// Activate and Refresh call this, SetSelection must be called again after them to keep a
        /// count visible.
        /// </summary>
        private void UpdateWidget()
        {
            if (_unitInfo == null)
                return;

            ViewContext.SpriteUnit.spriteName = IconsHelper.GetUnitSpriteName(_unitInfo.Id);
            ViewContext.LabelQuantity.text = ValueFormatHelper.ApplyFormatLong(_unitInfo.Count, NFormatHelperEnums.ValueFormatLong.Full);

            ViewContext.ContainerQuantitySelected.SetActive(false);
            ViewContext.LabelQuantitySelected.text = ValueFormatHelper.ApplyFormatLong(0, NFormatHelperEnums.ValueFormatLong.DivideWithCommas);
        }

        /// <summary>
        /// Only the flag and the border change here; the selected quantity is left as it is.
        /// </summary>
        private void SetSelectionState(bool isSelected)
        {
            IsSelected = isSelected;
            ViewContext.SelectionBorder.gameObject.SetActive(isSelected);
        }

#endregion
    }
}
