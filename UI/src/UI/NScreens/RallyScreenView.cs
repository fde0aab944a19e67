/*
 * Drives the rally screen's widgets from its view model. On activation it fills the header, fills
 * the attacker list from the ally side and the defender list from the selected enemy, and fills
 * the control panel only for rally missions. Every side change from buttons, the header or the
 * lists controller goes through the view model's SwitchMode. Its ScreenModeChanged event then
 * switches the visual and lists controllers and syncs the header tab. Attack and cancel clicks act
 * on the view model and then return to the main screen.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using DG.Tweening;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyScreenView : QUATELOR.Common.BaseMVVM.ScreenViewBase<RallyScreenViewModel, RallyScreenParameters>
    {
        [SerializeField] private RallyHeaderWidget _header;
        [SerializeField] private RallySlotsList _attackersList;
        [SerializeField] private RallySlotsList _defendersList;
        [SerializeField] private RallyControlPanel _controlPanel;
        [SerializeField] private UIButton _attackerButton;
        [SerializeField] private RallySlotListsController _listsController;
        [SerializeField] private RallyScreenVisualController _visualController;
        [SerializeField] private List<UIButton> _defenderButtons;

        /// <summary>
        /// The lists and the panel are initialized once here, before any activation fills them.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            _attackersList.Initialize();
            _defendersList.Initialize();
            _controlPanel.Initialize();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            _visualController.Setup(ViewModel.Target);
            // Activation always starts the visuals on the ally side.
            _visualController.SwitchMode(RallyScreenSide.Ally);
            _header.Setup(ViewModel.Model);
            _listsController.Setup(ViewModel.Model.MissionType);

            _attackersList.Activate(new RallySlotListParams(ViewModel.Model.Ally, ViewModel.Model, ViewModel.CurrentUser), false);
            // With no enemy sides, SelectedEnemy is null and the defender list stays inactive.
            if (ViewModel.SelectedEnemy != null)
            {
                _defendersList.Activate(new RallySlotListParams(ViewModel.SelectedEnemy, ViewModel.Model, ViewModel.CurrentUser), false);
            }

            // The panel's GameObject is hidden for any mission type other than Rally and is
            // activated only for Rally.
            _controlPanel.gameObject.SetActive(ViewModel.ShowControlPanel);
            if (ViewModel.ShowControlPanel)
            {
                _controlPanel.Activate(new RallyWidgetParameters(ViewModel.Model, ViewModel.CurrentUser), false);
            }
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            _attackersList.Deactivate(false);
            _defendersList.Deactivate(false);
            _controlPanel.Deactivate(false);
        }

        /// <summary>
        /// Subscribe and Unsubscribe mirror each other handler for handler. A handler added in one
        /// must be removed in the other.
        /// </summary>
        protected override void Subscribe()
        {
            base.Subscribe();

            ViewModel.ScreenModeChanged += OnScreenModeChanged;

            _controlPanel.AttackClicked += OnAttackClick;
            _controlPanel.CancelClicked += OnCancelRallyClick;
            _header.HeaderScrollChanged += OnHeaderScrollChanged;
            _header.EnemySideSelected += OnEnemySideSelected;
            _header.EnemySideDeselected += OnEnemySideDeselected;
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();

            ViewModel.ScreenModeChanged -= OnScreenModeChanged;

            _controlPanel.AttackClicked -= OnAttackClick;
            _controlPanel.CancelClicked -= OnCancelRallyClick;
            _header.HeaderScrollChanged -= OnHeaderScrollChanged;
            _header.EnemySideSelected -= OnEnemySideSelected;
            _header.EnemySideDeselected -= OnEnemySideDeselected;
        }

        private void OnAttackClick()
        {
            // StartAttack does nothing unless the current user commands the ally side and has a
            // fleet. The screen returns to the main screen either way.
            ViewModel.StartAttack();
            QUATELOR.QUATELORSystem.Instance.BackToMainScreen();
        }

        private void OnCancelRallyClick()
        {
            ViewModel.CancelRally();
            QUATELOR.QUATELORSystem.Instance.BackToMainScreen();
        }

        private void OnHeaderScrollChanged(float x, float y)
        {
            _visualController.SetScrollValue(x, y);
        }

        private void OnEnemySideDeselected()
        {
            ShowAlly();
        }

        private void OnEnemySideSelected(RallySide enemy)
        {
            // Comparing before SelectEnemy records whether the defender list must be rebuilt.
            // Reselecting the same side only switches the mode.
            bool enemyChanged = ViewModel.SelectedEnemy != enemy;
            ViewModel.SelectEnemy(enemy);

            if (enemyChanged)
            {
                // The old list is deactivated before the new side's parameters are activated.
                _defendersList.Deactivate(false);
                if (ViewModel.SelectedEnemy != null)
                {
                    _defendersList.Activate(new RallySlotListParams(ViewModel.SelectedEnemy, ViewModel.Model, ViewModel.CurrentUser), false);
                }
            }

            // If the screen is already in Enemy mode, SwitchMode returns early and no mode event
            // fires.
            ShowEnemy();
        }

        private void ShowEnemy()
        {
            ViewModel.SwitchMode(RallyScreenSide.Enemy);
        }

        private void ShowAlly()
        {
            ViewModel.SwitchMode(RallyScreenSide.Ally);
        }

        private void OnCurrentListChanged(RallyScreenSide side)
        {
            ViewModel.SwitchMode(side);
        }

        /// <summary>
        /// Handles every mode change in one place. Ally clears the header's active tab, and Enemy
        /// selects the tab of the current enemy.
        /// </summary>
        private void OnScreenModeChanged()
        {
            _visualController.SwitchMode(ViewModel.CurrentMode);
            _listsController.SwitchMode(ViewModel.CurrentMode);

            if (ViewModel.CurrentMode == RallyScreenSide.Ally)
            {
                _header.DeselectActiveTab();
            } else
            {
                _header.SelectTab(ViewModel.SelectedEnemy);
            }
        }

        private void Start()
        {
            // Each defender button shows the enemy side and the attacker button shows the ally
            // side. Both go through the view model, so ScreenModeChanged fires only on a real
            // change.
            _defenderButtons.ForEach(b => b.onClick.AddIfNotPresent(ShowEnemy));
            _attackerButton.onClick.AddIfNotPresent(ShowAlly);
            // If the lists controller reports back the side it was just switched to, SwitchMode
            // sees no change and raises nothing, so no loop forms.
            _listsController.CurrentListChanged += OnCurrentListChanged;
        }
    }
}
