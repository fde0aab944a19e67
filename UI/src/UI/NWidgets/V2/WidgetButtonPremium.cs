/*
 * Premium button with a cost label and a localized title, which forwards clicks from its child
 * button as OnButtonClickAction. Activate and Deactivate enable or disable that button and, when a
 * ViewStateControllerButtonPremium sits on the same object, switch its visual state to match. Both
 * return early if the button is already in the requested state. The cost can be animated, set as a
 * number or set as raw text.
 */
using QUATELOR.Widgets.Labels;
using QUATELOR.Widgets.Buttons;
using System;
using Core.Utilities.Extensions;
using JetBrains.Annotations;
using QUATELOR.Localization;
using UnityEngine;
using DG.Tweening;
using QUATELOR.Common.Helpers;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using SA.Shared.Logic.Utilities;

namespace UI.NWidgets.V2
{
    [RequireComponent(typeof(UIWidget))]
    public class WidgetButtonPremium : MonoBehaviour
    {
        #region Variables

        [SerializeField] private NLabel _costLabel;
        [SerializeField] private QUATELORLabelLocale _titleLabelLocalizator;
        /// <summary>
        /// Copied to the title localizator only in Awake, so changes made after Awake do not reach
        /// the title.
        /// </summary>
        public string LocaleId;

        private NLocalizedButton _button;
        private ViewStateControllerButtonPremium _stateController;

        #endregion
        #region Events

        public event Action OnButtonClickAction;

        #endregion

        #region Properties

        /// <summary>
        /// False until the child button has been found, so Activate before Awake proceeds and
        /// resolves the button through Button.
        /// </summary>
        public bool IsActive => _button != null && _button.isEnabled;

        #endregion

        #region Methods

        private void Awake()
        {
            // The state controller is optional; Activate and Deactivate check it for null.
            _stateController = GetComponent<ViewStateControllerButtonPremium>();
            _button = GetComponentInChildren<NLocalizedButton>();
            _button.onClick.AddIfNotPresent(OnButtonPressed);
            _titleLabelLocalizator.Id = LocaleId;
        }
        
        public virtual void AnimateCost(uint value)
        {
            // Animates from the current shown value to the new one, whereas SetCost jumps straight
            // to it.
            _costLabel.AnimateValue(value, NAnimatedData.ReductFormatLong);
        }
        public virtual void SetCost( uint value)
        {
            _costLabel.SetValue(value, NAnimatedData.ReductFormatLong);
        }
        public virtual void SetCost(string value)
        {
            _costLabel.text = value;
        }

        /// <summary>
        /// Resolves lazily so that Activate and Deactivate work even if they run before Awake.
        /// </summary>
        public NLocalizedButton Button => _button ?? (_button = GetComponentInChildren<NLocalizedButton>());

        public virtual void Activate()
        {
            if (IsActive)
                return;

            this.Button.Enable();

            if (_stateController != null)
                _stateController.SwitchIntoState(VSM_Prefab_ButtonPremium.Managers.VSM_Prefab_ButtonPremium_Manager.ToString(), VSM_Prefab_ButtonPremium.VSM_Prefab_ButtonPremium_Manager.PremiumButtonEnabled.ToString());
        }

        public virtual void Deactivate()
        {
            if (!IsActive)
                return;

            this.Button.Disable();

            if (_stateController != null)
                _stateController.SwitchIntoState(VSM_Prefab_ButtonPremium.Managers.VSM_Prefab_ButtonPremium_Manager.ToString(), VSM_Prefab_ButtonPremium.VSM_Prefab_ButtonPremium_Manager.PremiumButtonDisabled.ToString());
        }

        #endregion

        #region Handlers
        
        private void OnButtonPressed()
        {
            OnButtonClickAction.SafeInvoke();
        }
        #endregion
        
    }
}
