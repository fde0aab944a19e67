/*
 * Displays one flight row: mission icon, description, target flag and info, a progress bar,
 * remaining time, and details and return buttons. On activation it asks the view model to load
 * target info. The view model reports back through TargetInfoLoaded and TargetEntityLoaded, and
 * both refresh the target widgets. Update polls the view model each frame while the flight is
 * active, which can raise FlightStatusChanged to refresh the buttons, direction and description.
 * Button clicks are filtered by status and time left before being forwarded through this view's
 * own events.
 */
using QUATELOR.Common;
using QUATELOR.Common.Helpers;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;
using Core.Utilities.Extensions;
using SA.ExtensionMethods;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FlightItemV2 : QUATELOR.Common.BaseMVVM.ViewBase<FlightItemViewModel, ViewParams<IFlight>>
    {
        /// <summary>
        /// Seconds before arrival below which an outbound flight ignores both the details button
        /// and the return button.
        /// </summary>
        private const int ShowDetailsSecondLeft = 15;

        [SerializeField]
        private UILabel _flightDescriptionLabel;
        [SerializeField]
        private UILabel _labelTime;
        [SerializeField]
        private UISprite _missionTypeSprite;
        [SerializeField]
        private QUATELOR.Widgets.NProgressBar _progressBar;
        [SerializeField]
        private ProgressbarWithArrows _progressbarWithArrows;
        [SerializeField]
        private GalaxyEntityInfoWidgetV2 _targetInfo;
        [SerializeField]
        private NWidgets.GalaxyEntityFlagV2 _targetFlag;
        [SerializeField]
        private UIButton _showDetailsButton;
        [SerializeField]
        private UIButton _returnFlightButton;
        [SerializeField]
        private GameObject _targetAvatar;
        [SerializeField]
        private FlightItemVisualController _visualController;

        /// <summary>
        /// Defaulted to empty lambdas so they can be raised without a null check.
        /// </summary>
        public event Action<IFlight> ShowDetailsClicked = flight => { };
        public event Action<Flight> ReturnFlightClicked = flight => { };

        protected override void OnActivated(bool instantly)
        {
            // Starts the asynchronous target lookup. The avatar is set here from whatever
            // TargetInfo holds, and again in SetupTargetInfo once loading finishes.
            ViewModel.LoadTargetInfo();

            _missionTypeSprite.spriteName = Client.Helpers.FlightHelper.GetMissionSprite(ViewParams.Value.Mission);
            _missionTypeSprite.SnapSpriteToContentSize();

            _targetAvatar.SetActive(ViewModel.ShowTargetAvatar);

            _visualController.Setup(ViewModel.IsFriendlyFlight, ViewParams.Value.Mission);
        }

        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.FlightStatusChanged += OnFlightStatusChanged;
            ViewModel.TargetInfoLoaded += OnTargetInfoLoaded;
            ViewModel.TargetEntityLoaded += OnTargetEntityLoaded;

            // AddIfNotPresent keeps a repeated Subscribe from attaching the handler twice.
            _showDetailsButton.onClick.AddIfNotPresent(OnShowDetailsClicked);
            _returnFlightButton.onClick.AddIfNotPresent(OnReturnFlightClicked);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.FlightStatusChanged -= OnFlightStatusChanged;
            ViewModel.TargetInfoLoaded -= OnTargetInfoLoaded;
            ViewModel.TargetEntityLoaded -= OnTargetEntityLoaded;

            _showDetailsButton.onClick.RemoveIfPresent(OnShowDetailsClicked);
            _returnFlightButton.onClick.RemoveIfPresent(OnReturnFlightClicked);
        }

        /// <summary>
        /// animate is false for the first status seen after activation and true for later changes,
        /// so only real changes flash.
        /// </summary>
        private void OnFlightStatusChanged(bool animate)
        {
            _showDetailsButton.gameObject.SetActive(ViewModel.HasDetails);
            _returnFlightButton.gameObject.SetActive(ViewModel.CanReturn);

            _progressbarWithArrows.SetDirection(ViewModel.FlightDirection);

            _flightDescriptionLabel.text = NLocaleSystem.GetString(ViewModel.MissionDescriptionKey).ToUpperInvariant();

            _visualController.UpdateStatus(animate);
        }

        private void OnTargetInfoLoaded()
        {
            SetupTargetInfo();
        }

        private void OnTargetEntityLoaded()
        {
            SetupTargetInfo();
        }

        /// <summary>
        /// Runs twice per load: first with participant data, then with the galaxy entity, which
        /// replaces TargetInfo.
        /// </summary>
        private void SetupTargetInfo()
        {
            _targetFlag.Setup(ViewModel.TargetInfo, ViewModel.IsFriendlyFlight);
            _targetInfo.Setup(ViewModel.TargetInfo, null);
            _targetAvatar.SetActive(ViewModel.ShowTargetAvatar);
        }

        private void OnShowDetailsClicked()
        {
            if(ViewModel.HasDetails && ViewParams.Value != null)
            {
                // Returning or finished flights never open details.
                if (ViewParams.Value.Status == FlightStatusType.ToHome || ViewParams.Value.Status == FlightStatusType.Done)
                {
                    return;
                }

                // Example: an outbound flight ending in 10 seconds is under the 15-second limit,
                // so the click does nothing.
                if (ViewParams.Value.Status == FlightStatusType.ToTarget && 
                    (ViewParams.Value.TimeFlightEnded - DateTime.UtcNow).TotalSeconds < ShowDetailsSecondLeft)
                    {
                        return;                    
                    }

                ShowDetailsClicked(ViewParams.Value);
            }
        }

        private void OnReturnFlightClicked()
        {
            if(ViewModel.CanReturn && ViewParams.Value != null)
            {
                if (ViewParams.Value.Status == FlightStatusType.ToHome || ViewParams.Value.Status == FlightStatusType.Done)
                {
                    return;
                }

                if (ViewParams.Value.Status == FlightStatusType.ToTarget && 
                (ViewParams.Value.TimeFlightEnded - DateTime.UtcNow).TotalSeconds < ShowDetailsSecondLeft)
                {
                    return;                    
                }

                // The as cast yields null when the flight value is not a Flight.
                ReturnFlightClicked(ViewParams.Value as Flight);
            }
        }

        private void Update()
        {
            // Once the flight is finished, progress and time stop updating and keep their last
            // values.
            if(!IsActive || ViewModel.FlightFinished)
            {
                return;
            }

            ViewModel.UpdateStatus();

            _progressBar.value = ViewModel.FlightProgress;

            _labelTime.text = ViewModel.RemainingTime.ApplyFormatTime(NFormatHelperEnums.ValueFormatTime.Process);
        }
    }
}
