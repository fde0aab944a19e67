/*
 * Lets the player pick a power value either by typing it or by three preset toggles, and reports
 * the choice to the opener through SubScreenClosedEvent. A typed value turns on the toggle whose
 * band it falls in. A toggle the player turns on writes its preset into the input. _toggleViaInput
 * keeps a toggle changed by typing from overwriting the typed value. OK raises the event with true
 * and the current value, and Back raises it with false and 0, each after navigating back. Handlers
 * are attached when showing starts and detached when hiding starts or the object is disabled.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR;
using QUATELOR.Screens;
using QUATELOR.Localization;
using UnityEngine;

namespace UI.NSubScreens.NCorporationPowerSelectionSubScreen
{
    public class NCorporationPowerSelectionSubScreen : QUATELORSubScreen
    {
        [SerializeField] protected UIButton OkButton;
        [SerializeField] protected UIInput PowerInput;
        [SerializeField] protected UIToggle FirstPowerToggle;
        [SerializeField] protected UIToggle SecondPowerToggle;
        [SerializeField] protected UIToggle ThirdPowerToggle;
        [SerializeField] protected UIWidget BlurTexture;

        public event Action<bool, long, NCorporationPowerSelectionSubScreen> SubScreenClosedEvent;

        /// <summary>
        /// True only while OnInputValueChanged is switching a toggle. The toggle handler that sees
        /// it clears it and leaves the input alone.
        /// </summary>
        private bool _toggleViaInput = false;
        /// <summary>
        /// Last value taken from the input or from a preset; it is the value OK reports.
        /// </summary>
        private int _valuePower;

        public override ScreenType ScreenType
        {
            get { return ScreenType.CorporationPowerSelection; }
        }

        protected override void ActivateContents(AbstractScreenParameters parameters)
        {
            base.ActivateContents(parameters);
            var powerInputParameters = parameters as NCorporationPowerSelectionSubScreenParameters;
            // Shows the previous power, or 0 without matching parameters. It then runs the input
            // handler so the right toggle is on from the start.
            PowerInput.value = (powerInputParameters != null ? powerInputParameters.PreviousPower : 0).ToString();
            OnInputValueChanged();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Detaching here as well keeps no handlers on the widgets while disabled. The remove
            // calls do nothing when a handler is not attached.
            Unsubscribe();
        }


        protected override void ScreenShowStarted()
        {
            if (BackBtn != null)
            {
                // A new delegate is added on every show. ScreenHideStarted clears all of the back
                // button's handlers to match.
                BackBtn.onClick.Add(new EventDelegate(OnBackBtnPressed));
            }
            if (OkButton != null)
            {
                OkButton.onClick.AddIfNotPresent(OnOkButtonPressed);
            }
            SetBlurAnchors();
            Subscribe();
        }

        protected override void ScreenHideStarted()
        {
            if (BackBtn != null)
            {
                BackBtn.onClick.Clear();
            }
            if (OkButton != null)
            {
                OkButton.onClick.RemoveIfPresent(OnOkButtonPressed);
            }
            Unsubscribe();
        }


        private void Subscribe()
        {
            PowerInput.onChange.AddIfNotPresent(OnInputValueChanged);
            FirstPowerToggle.onChange.AddIfNotPresent(OnFirstToggleValueChanged);
            SecondPowerToggle.onChange.AddIfNotPresent(OnSecondToggleValueChanged);
            ThirdPowerToggle.onChange.AddIfNotPresent(OnThirdToggleValueChanged);
            OkButton.onClick.AddIfNotPresent(OnOkButtonPressed);
        }

        private void Unsubscribe()
        {
            PowerInput.onChange.RemoveIfPresent(OnInputValueChanged);
            FirstPowerToggle.onChange.RemoveIfPresent(OnFirstToggleValueChanged);
            SecondPowerToggle.onChange.RemoveIfPresent(OnSecondToggleValueChanged);
            ThirdPowerToggle.onChange.RemoveIfPresent(OnThirdToggleValueChanged);
            OkButton.onClick.RemoveIfPresent(OnOkButtonPressed);
        }

        private void OnInputValueChanged()
        {
            int power;
            // Text that is not an int leaves the value and the toggles as they were.
            if (!Int32.TryParse(PowerInput.value, out power)) { return; }

            // если сменилось начение с кода игнорируем
            if (_valuePower == power) { return; }

            // Bands: 1,000,000 and up picks the third toggle, 10,000 to 999,999 the second, and
            // anything lower, negatives included, the first. For example, 25000 picks the second.
            if (power >= 1000000)
            {
                _toggleViaInput = true;
                ThirdPowerToggle.value = true;
            }
            else if (power >= 10000)
            {
                _toggleViaInput = true;
                SecondPowerToggle.value = true;
            }
            else
            {
                _toggleViaInput = true;
                FirstPowerToggle.value = true;
            }
            _valuePower = power;
            // Cleared again in case no toggle handler ran to consume the flag.
            _toggleViaInput = false;
        }


        private void OnFirstToggleValueChanged()
        {
            // Turning one toggle on may turn the others off, and those off events are ignored
            // here.
            if (!FirstPowerToggle.value) { return; }

            if (_toggleViaInput)
            {
                _toggleViaInput = false;
                return;
            }

            // _valuePower is set before the input is written. If the input handler runs anyway, it
            // stops at its equality check.
            _valuePower = 0;
            PowerInput.SetValueSilent = _valuePower.ToString();
        }

        private void OnSecondToggleValueChanged()
        {
            if (!SecondPowerToggle.value) { return; }

            if (_toggleViaInput)
            {
                _toggleViaInput = false;
                return;
            }

            _valuePower = 10000;
            PowerInput.SetValueSilent = _valuePower.ToString();
        }

        private void OnThirdToggleValueChanged()
        {
            if (!ThirdPowerToggle.value) { return; }

            if (_toggleViaInput)
            {
                _toggleViaInput = false;
                return;
            }

            _valuePower = 1000000;
            PowerInput.SetValueSilent = _valuePower.ToString();
        }

        private void OnOkButtonPressed()
        {
            // Navigates back before raising the event with true and the chosen value.
            QUATELORSystem.Instance.Back();
            if (SubScreenClosedEvent != null)
            {
                SubScreenClosedEvent(true, _valuePower, this);
            }
        }

        private void OnBackBtnPressed()
        {
            QUATELORSystem.Instance.Back();
            if (SubScreenClosedEvent != null)
            {
                SubScreenClosedEvent(false, 0, this);
            }
        }

        protected override void SetBlurAnchors()
        {
            if (BlurTexture == null) { return; }

            // The top edge sits 10 units from the header's back button. The other edges follow
            // this screen's transform.
            BlurTexture.topAnchor.Set(QUATELORSystem.Instance.HeaderWidget.BackBtn.transform, 0, 10);
            BlurTexture.leftAnchor.Set(transform, 0, 0);
            BlurTexture.rightAnchor.Set(transform, 1, 0);
            BlurTexture.bottomAnchor.Set(transform, 0, 0);
            BlurTexture.ResetAndUpdateAnchors();
        }
    }
}
