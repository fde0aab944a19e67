/*
 * View for one rally slot row, bound to a RallySlotItemViewModel through the MVVM base. Setup
 * activates it with new parameters. Activation and every ItemUpdated event redraw the slot: first
 * the visual states, then, only when a user occupies the slot, the avatar, planet info, power,
 * flight time and unit preview list. Buttons are wired in Start and forward join and context-menu
 * requests to the view model, which owns the menu handler.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;
using Client.Helpers;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens
{
    public class RallySlotItem : ViewBase<RallySlotItemViewModel, RallySlotItemParams>
    {
        [SerializeField] private UILabel _fleetPowerLabel;
        [SerializeField] private UILabel _flightTimeLabel;

        [SerializeField] private QUATELORLabelLocale _joinButtonLocale;

        [SerializeField] private UIButton _joinButton;
        [SerializeField] private UIButton _slotContextMenuButton;
        [SerializeField] private UIEventTrigger _userContextMenuButton;

        [SerializeField] private GameObject _arrowMark;
        [SerializeField] private GameObject _fleetPowerObject;

        [SerializeField] private NWidgetSocialAvatar _avatar;
        [SerializeField] private GalaxyEntityInfoWidget _entityInfo;
        [SerializeField] private UnitsPreviewList _unitsPreviewList;
        [SerializeField] private RallySlotItemVisualController _visualController;
        /// <summary>
        /// Every label in this list shows the same slot number.
        /// </summary>
        [SerializeField] private List<UILabel> _indexLabels;

        /// <summary>
        /// Initialises once, then deactivates a live item before activating it. Calling it again
        /// therefore rebinds the row to the new model and slot through a full deactivate and
        /// activate cycle.
        /// </summary>
        public void Setup(RallyModel model, RallySlot slot, RallyUser currentUser)
        {
            if (!IsInitialized) Initialize();
            if (IsActive) Deactivate(instantly: false);
            Activate(new RallySlotItemParams(model, slot, currentUser), instantly: false);
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            // Any slot change the view model reports reruns the full state refresh.
            ViewModel.ItemUpdated += SetupSlotState;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            // Mirrors Subscribe so a reused item stops refreshing from the view model it no longer
            // shows.
            ViewModel.ItemUpdated -= SetupSlotState;
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            _entityInfo.SetNameLabelFormat(ViewModel.NameFormat);
            // The join button text depends on the mission type.
            _joinButtonLocale.Id = RallySettings.JoinButtonTextKeys[ViewParams.Model.MissionType];

            SetIndex(ViewParams.Slot.Index);
            SetupSlotState();
        }

        public void SetIndex(int index)
        {
            // Slot indexes start at zero, so index 0 is shown as "1.".
            var visibleIndex = index + 1;
            _indexLabels.ForEach(l => l.text = $"{visibleIndex}.");
        }

        private void SetupSlotState()
        {
            // The fleet count sets the unfolded height before the slot state switches.
            _visualController.SetSlotState(ViewModel.HasUser, ViewModel.FleetCount);
            _visualController.SetOwnerState(ViewModel.OwnerState);
            _visualController.SetFleetState(ViewModel.UserState);

            // Empty slots skip the user details, so nothing below reads ViewParams.Slot.User while
            // it is null.
            if (ViewModel.HasUser) RefreshUserState();
        }

        private void RefreshUserState()
        {
            _visualController.SetUserState(ViewModel.IsCommander, ViewModel.IsSlowSpeed, ViewModel.IsCurrentUser,
                ViewModel.IsAlly, ViewModel.IsReinforce);
            // A user without a fleet has nothing to unfold, so the row collapses at once.
            if (!ViewModel.HasFleet) _visualController.FoldInstant();
            _entityInfo.Setup(ViewParams.Slot.User.Planet);
            _arrowMark.gameObject.SetActive(ViewModel.HasFleet);
            _fleetPowerObject.gameObject.SetActive(ViewModel.HasFleet);
            _avatar.SetTexture(ViewParams.Slot.User.AvatarUrl);
            _unitsPreviewList.SetMoreUnitsMark(ViewModel.ShowMoreUnitsMark);

            _fleetPowerLabel.text = CommonUIHelpers.PowerValueFormat(ViewModel.FleetPower);
            _flightTimeLabel.text = CommonUIHelpers.TimeToString(ViewModel.FlightTime);

            // Unit items are rebuilt last, after the more-units mark is set.
            CreateUnitItems();
        }

        private void JoinSlot()
        {
            ViewModel.JoinSlot();
        }

        private void CreateUnitItems()
        {
            // The list is cleared first, so a user who has lost their fleet shows an empty list
            // instead of old units.
            _unitsPreviewList.ClearItems();
            if (ViewModel.Fleet == null) return;
            _unitsPreviewList.Setup(ViewModel.GetSortedFleet());
        }

        private void OnClick()
        {
            // Folding is ignored while the item is inactive or has no fleet to show.
            if (!IsActive || !ViewModel.HasFleet) return;
            _visualController.ToggleFold();
        }

        private void OnSlotContextMenuClick()
        {
            // Menus open at the clicked button's world position.
            ViewModel.ShowSlotContextMenu(_slotContextMenuButton.transform.position);
        }

        private void OnUserContextMenuClick()
        {
            ViewModel.ShowUserContextMenu(_userContextMenuButton.transform.position);
        }

        private void Start()
        {
            // Handlers are registered in Start, not on each activation. The view model's
            // null-checked menu handler makes context-menu clicks on an inactive item do nothing.
            _joinButton.onClick.AddIfNotPresent(JoinSlot);
            _slotContextMenuButton.onClick.AddIfNotPresent(OnSlotContextMenuClick);
            _userContextMenuButton.onClick.AddIfNotPresent(OnUserContextMenuClick);
        }
    }
}
