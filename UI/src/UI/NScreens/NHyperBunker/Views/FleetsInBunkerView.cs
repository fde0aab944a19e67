/*
 * Activation creates the send-all click delegate once, adds it to the button, subscribes Refresh
 * to the view model's bunker updates and refreshes at once. Deactivation unsubscribes and removes
 * that same delegate, so each activation starts clean.
 */
using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewModels;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.Views
{
    /// <summary>
    /// The bunker half of the fleets tab: the volume the hidden fleets take against the bunker's room, their power,
    /// and the button that sends them all back to orbit. It follows the bunker's updates while active.
    /// </summary>
    public sealed class FleetsInBunkerView : ViewBase<FleetsInBunkerViewModel>
    {
        [SerializeField] private NWidgetPowerVolumeSlashed _volumeWidget;
        [SerializeField] private NWidgetPowerVolume _powerWidget;
        [SerializeField] private UIButton _buttonSendAllToOrbit;

        /// <summary>
        /// One instance kept across activations, so the Contains check and Remove match what was
        /// added.
        /// </summary>
        private EventDelegate _sendAllDelegate;

        protected override void OnActivated(bool instantly)
        {
            if (_sendAllDelegate == null)
            {
                _sendAllDelegate = new EventDelegate(ViewModel.SendAlltoOrbit);
            }

            // The Contains guard keeps a repeated activation from adding the click handler twice.
            if (_buttonSendAllToOrbit != null && !_buttonSendAllToOrbit.onClick.Contains(_sendAllDelegate))
            {
                _buttonSendAllToOrbit.onClick.Add(_sendAllDelegate);
            }

            ViewModel.OnBunkerUpdateEvent += Refresh;
            // Refreshing right away fills the widgets before any bunker update arrives.
            Refresh();
        }

        protected override void OnDeactivated(bool instantly)
        {
            // Without this, a deactivated view keeps refreshing on every bunker update.
            ViewModel.OnBunkerUpdateEvent -= Refresh;
            if (_buttonSendAllToOrbit != null && _sendAllDelegate != null)
            {
                _buttonSendAllToOrbit.onClick.Remove(_sendAllDelegate);
            }
        }

        private void Refresh()
        {
            if (_volumeWidget != null)
            {
                _volumeWidget.SetupDoubleValues(ViewModel.FleetsVolume, ViewModel.BunkerMaxVolume);
            }

            if (_powerWidget != null)
            {
                _powerWidget.SetupPower(ViewModel.FleetsPower);
            }

            if (_buttonSendAllToOrbit != null)
            {
                // Enabled only with at least one unit in the bunker; a null list counts as empty.
                _buttonSendAllToOrbit.isEnabled = ViewModel.UnitsInBunker != null && ViewModel.UnitsInBunker.Count > 0;
            }
        }
    }
}
