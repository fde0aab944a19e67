using QUATELOR.Common.BaseMVVM;
using UI.NScreens.NHyperBunker.ViewModels;
using UI.NWidgets.V2;
using UnityEngine;

namespace UI.NScreens.NHyperBunker.Views
{
    /// <summary>
    /// The orbit half of the fleets tab: the volume and power of the fleets on orbit, and the button that hides them
    /// all in the bunker (enabled while they fit). It follows the bunker's updates while active.
    /// </summary>
    public sealed class FleetsOnOrbitView : ViewBase<FleetsOnOrbitViewModel>
    {
        [SerializeField] private NWidgetPowerVolume _volumeWidget;
        [SerializeField] private NWidgetPowerVolume _powerWidget;
        [SerializeField] private UIButton _buttonSendAllToBunker;

        private EventDelegate _sendAllDelegate;

        protected override void OnActivated(bool instantly)
        {
            if (_sendAllDelegate == null)
            {
                _sendAllDelegate = new EventDelegate(ViewModel.SendAlltoBunker);
            }

            if (_buttonSendAllToBunker != null && !_buttonSendAllToBunker.onClick.Contains(_sendAllDelegate))
            {
                _buttonSendAllToBunker.onClick.Add(_sendAllDelegate);
            }

            ViewModel.OnBunkerUpdateEvent += Refresh;
            Refresh();
        }

        protected override void OnDeactivated(bool instantly)
        {
            ViewModel.OnBunkerUpdateEvent -= Refresh;
            if (_buttonSendAllToBunker != null && _sendAllDelegate != null)
            {
                _buttonSendAllToBunker.onClick.Remove(_sendAllDelegate);
            }
        }

        private void Refresh()
        {
            if (_volumeWidget != null)
            {
                _volumeWidget.SetupVolume(ViewModel.FleetsVolume);
            }

            if (_powerWidget != null)
            {
                _powerWidget.SetupPower(ViewModel.FleetsPower);
            }

            if (_buttonSendAllToBunker != null)
            {
                _buttonSendAllToBunker.isEnabled = ViewModel.CanMoveAll;
            }
        }
    }
}
