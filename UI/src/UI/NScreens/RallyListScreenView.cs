/*
 * Rally list screen view with two mission lists, rally and reinforce, of which only the one for
 * the view model's current mode is shown. Both lists are filled once on activation from the
 * missions in RallyProvider. The toggles switch the mode, and the view model's ScreenModeChanged
 * event swaps the visible list and starts the visual controller's tween. The toggles are set from
 * the mode in the first Update after each activation, and toggle changes are ignored until then.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Storable.Corporations;
using System.Collections.Generic;
using System.Linq;
using UI.Helpers;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyListScreenView : ScreenViewBase<RallyListScreenViewModel, RallyListScreenParams>
    {
        [SerializeField] private CombinedMissionList _rallyList;
        [SerializeField] private CombinedMissionList _reinforceList;
        [SerializeField] private UIToggle _rallyToggle;
        [SerializeField] private UIToggle _reinforceToggle;
        [SerializeField] private RallyListScreenVisualController _visualController;

        /// <summary>
        /// Stays false from activation until the first Update has set the toggles; while it is
        /// false, toggle changes do not switch the mode.
        /// </summary>
        private bool _togglesInited;

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            _togglesInited = false;
            _rallyList.Setup(GetRallyParams());
            _reinforceList.Setup(GetListParams(JointMissionType.Reinforce));
        }

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.ScreenModeChanged += OnScreenModeChanged;
            _rallyToggle.onChange.AddIfNotPresent(OnRallyToggleClicked);
            _reinforceToggle.onChange.AddIfNotPresent(OnReinforceToggleClicked);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            ViewModel.ScreenModeChanged -= OnScreenModeChanged;
            _rallyToggle.onChange.RemoveIfPresent(OnRallyToggleClicked);
            _reinforceToggle.onChange.RemoveIfPresent(OnReinforceToggleClicked);
        }

        private void OnScreenModeChanged()
        {
            // Only the list matching the mode is visible; a mode other than these two hides both.
            _rallyList.gameObject.SetActive(ViewModel.CurrentMode == JointMissionType.Rally);
            _reinforceList.gameObject.SetActive(ViewModel.CurrentMode == JointMissionType.Reinforce);
            _visualController.StartUpdateTween();
        }

        private void OnRallyToggleClicked()
        {
            // A change fires for the toggle turned off as well, so only the toggle turned on
            // switches the mode, and one click switches once.
            if (_rallyToggle.value && _togglesInited)
            {
                ViewModel.SwitchMode(JointMissionType.Rally);
            }
        }

        private void OnReinforceToggleClicked()
        {
            if (_reinforceToggle.value && _togglesInited)
            {
                ViewModel.SwitchMode(JointMissionType.Reinforce);
            }
        }

        /// <summary>
        /// Runs every frame but acts only once per activation, after OnActivated has reset the
        /// flag.
        /// </summary>
        private void Update()
        {
            if (!_togglesInited)
            {
                // The flag is raised before the toggles are set, so any change handler fired by
                // Set already passes the _togglesInited check.
                _togglesInited = true;
                _rallyToggle.Set(ViewModel.CurrentMode == JointMissionType.Rally, true);
                _reinforceToggle.Set(ViewModel.CurrentMode == JointMissionType.Reinforce, true);
            }
        }

        /// <summary>
        /// Only the rally list separates missions in flight from the others; the reinforce list
        /// uses the plain parameters.
        /// </summary>
        private CombinedMissionListParams GetRallyParams()
        {
            var result = GetListParams(JointMissionType.Rally);
            result.SeparateInFlightItems = true;
            return result;
        }

        /// <summary>
        /// A row for each joint mission of the type in the client's rally store.
        /// </summary>
        private FakeCombinedMissionListParams GetListParams(JointMissionType missionType)
        {
            var result = new FakeCombinedMissionListParams();
            result.ItemParams = new System.Collections.Generic.List<RallyListItemParams>();
            // Rows follow the order in which RallyProvider returns the missions.
            foreach (var model in RallyProvider.Instance.GetRallies(missionType))
            {
                result.ItemParams.Add(GetItemParams(model));
            }
            return result;
        }

        /// <summary>
        /// Maps one stored mission to a row. Enemy power is summed over all enemy sides, e.g. sides
        /// with power 300 and 500 give EnemyPower 800 and EnemyCount 2. IsCurrent holds when any
        /// ally slot's user equals the provider's current user under ==. MissionState is Ready only
        /// when the commander is ready; any other state shows Prepare.
        /// </summary>
        private FakeRallyListItemParams GetItemParams(RallyModel model)
        {
            var result = new FakeRallyListItemParams()
            {
                AllyCount = model.Ally.UserCount,
                AllyMaxCount = model.Ally.MaxSlotsCount,
                AllyPlanet = model.Ally.Commander.Planet,
                AllyPower = model.Ally.TotalPower,
                EnemyPlanet = model.Target,
                EnemyPower = model.Enemies.Sum(e => e.TotalPower),
                EnemyCount = model.Enemies.Count,
                HasReport = model.Report != null,
                IsCurrent = model.Ally.Slots.Any(slot => slot.User == RallyProvider.Instance.CurrentUser),
                MissionType = model.MissionType,
                MissionState = model.Ally.Commander.State == RallyUserState.Ready ? JointMissionState.Ready : JointMissionState.Prepare,
            };
            return result;
        }
    }

}
