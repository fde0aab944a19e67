/*
 * Binds the rally control buttons and labels to RallyControlPanelViewModel. Button clicks go to
 * the view model or are raised as events, and every spy, espionage and flight-time event of the
 * view model triggers a full Refresh. While a spy flight exists, Update redraws only the espionage
 * progress and time left each frame. Subscribe and Unsubscribe add and remove the same handlers,
 * so they must be called in pairs.
 */
using System;
using Core.Utilities.Extensions;
using QUATELOR.Localization;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The rally screen's control panel: the spy button with the espionage progress, the flight time, the attack
    /// button, and the cancel (commander) or leave button. Attack and cancel are reported to the screen through
    /// AttackClicked and CancelClicked.
    /// </summary>
    public class RallyControlPanel : ViewExtended<RallyControlPanelViewModel, RallyWidgetParameters>
    {
        [SerializeField] private UIButton _attackButton;
        [SerializeField] private UIButton _cancelButton;
        [SerializeField] private UILabel _cancelLabel;
        [SerializeField] private UIButton _spyButton;
        [SerializeField] private UIProgressBar _spyProgress;
        [SerializeField] private UILabel _spyTimeLabel;
        [SerializeField] private UILabel _flightTimeLabel;

        /// <summary>
        /// Initialised with an empty delegate, so raising the events needs no null check.
        /// </summary>
        public event Action AttackClicked = () => { };
        public event Action CancelClicked = () => { };

        protected override void OnActivated(bool instantly)
        {
            Refresh();
        }

        protected override void Subscribe()
        {
            _attackButton.onClick.AddIfNotPresent(OnAttackButton);
            _cancelButton.onClick.AddIfNotPresent(OnCancelButton);
            // Spy clicks go straight to the view model; the screen is not notified.
            _spyButton.onClick.AddIfNotPresent(ViewModel.SendSpy);

            ViewModel.SpyStatusUpdated += Refresh;
            ViewModel.EspionageStarted += Refresh;
            ViewModel.EspionageCompleted += Refresh;
            ViewModel.FlightTimeUpdated += Refresh;
        }

        protected override void Unsubscribe()
        {
            _attackButton.onClick.RemoveIfPresent(OnAttackButton);
            _cancelButton.onClick.RemoveIfPresent(OnCancelButton);
            _spyButton.onClick.RemoveIfPresent(ViewModel.SendSpy);

            ViewModel.SpyStatusUpdated -= Refresh;
            ViewModel.EspionageStarted -= Refresh;
            ViewModel.EspionageCompleted -= Refresh;
            ViewModel.FlightTimeUpdated -= Refresh;
        }

        /// <summary>
        /// Runs every frame so the progress bar and time left keep moving between view model
        /// events. It does nothing while the panel is inactive or there is no spy flight.
        /// </summary>
        private void Update()
        {
            if (IsActive && ViewModel.HasSpyFlight)
            {
                RefreshSpy();
            }
        }

        /// <summary>
        /// Redraws every part of the panel; it runs on activation and for each subscribed view
        /// model event.
        /// </summary>
        private void Refresh()
        {
            if (_cancelLabel != null)
            {
                _cancelLabel.text = NLocaleSystem.GetString(ViewModel.CancelRallyText);
            }

            if (_flightTimeLabel != null)
            {
                _flightTimeLabel.text = ViewModel.FlightTimeText;
            }

            // Spying is enabled only for the commander, and only while no espionage is already
            // running.
            _spyButton.isEnabled = ViewModel.IsCommander && !ViewModel.SpyingInProgress;
            RefreshSpy();
        }

        /// <summary>
        /// With no spy flight the bar is hidden and the time label is emptied, so no stale
        /// countdown remains.
        /// </summary>
        private void RefreshSpy()
        {
            var spying = ViewModel.HasSpyFlight;
            if (_spyProgress != null)
            {
                _spyProgress.gameObject.SetActive(spying);
                if (spying)
                {
                    _spyProgress.value = ViewModel.EspionageProgress;
                }
            }

            if (_spyTimeLabel != null)
            {
                _spyTimeLabel.text = spying ? UI.Helpers.CommonUIHelpers.ProcessTimeToString(ViewModel.EspionageTimeLeft) : string.Empty;
            }
        }

        private void OnAttackButton()
        {
            AttackClicked();
        }

        private void OnCancelButton()
        {
            CancelClicked();
        }
    }
}
