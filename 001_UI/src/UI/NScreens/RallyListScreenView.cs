using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Storable.Corporations;
using System.Collections.Generic;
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

        private bool _togglesInited;

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            _togglesInited = false;
            _rallyList.Setup(GetFakeRallyParams());
            _reinforceList.Setup(GetFakeReinforceParams());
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
            _rallyList.gameObject.SetActive(ViewModel.CurrentMode == JointMissionType.Rally);
            _reinforceList.gameObject.SetActive(ViewModel.CurrentMode == JointMissionType.Reinforce);
            _visualController.StartUpdateTween();
        }

        private void OnRallyToggleClicked()
        {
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

        private void Update()
        {
            if (!_togglesInited)
            {
                _togglesInited = true;
                _rallyToggle.Set(ViewModel.CurrentMode == JointMissionType.Rally, true);
                _reinforceToggle.Set(ViewModel.CurrentMode == JointMissionType.Reinforce, true);
            }
        }

        private CombinedMissionListParams GetFakeRallyParams()
        {
            var result = new FakeCombinedMissionListParams();
            result.ItemParams = new System.Collections.Generic.List<RallyListItemParams>();
            result.SeparateInFlightItems = true;
            var firstItem = GetFakeItemParams();
            var secondItem = GetFakeItemParams();
            secondItem.IsCurrent = true;
            var thirdItem = GetFakeItemParams();
            thirdItem.IsCurrent = true;
            var fourthItem = GetFakeItemParams();
            var fifthParams = GetFakeItemParams();
            fifthParams.MissionState = JointMissionState.InFlight;

            result.ItemParams.Add(firstItem);
            result.ItemParams.Add(secondItem);
            result.ItemParams.Add(thirdItem);
            result.ItemParams.Add(fourthItem);
            result.ItemParams.Add(fifthParams);
            return result;
        }

        private CombinedMissionListParams GetFakeReinforceParams()
        {
            var result = new FakeCombinedMissionListParams();
            result.ItemParams = new System.Collections.Generic.List<RallyListItemParams>();
            var firstItem = GetFakeItemParams();
            firstItem.MissionType = JointMissionType.Reinforce;
            firstItem.MissionState = JointMissionState.SupportRequest;
            var secondItem = GetFakeItemParams();
            secondItem.MissionType = JointMissionType.Reinforce;
            secondItem.MissionState = JointMissionState.InFlight;
            secondItem.HasReport = false;
            secondItem.IsCurrent = true;
            var thirdItem = GetFakeItemParams();
            thirdItem.MissionType = JointMissionType.Reinforce;
            thirdItem.MissionState = JointMissionState.InFlight;
            thirdItem.HasReport = true;
            thirdItem.IsCurrent = true;
            var fourthItem = GetFakeItemParams();
            fourthItem.MissionType = JointMissionType.Reinforce;
            fourthItem.MissionState = JointMissionState.InFlight;
            fourthItem.HasReport = false;
            var fifthParams = GetFakeItemParams();
            fifthParams.MissionType = JointMissionType.Reinforce;
            fifthParams.MissionState = JointMissionState.Prepare;
            fifthParams.EnemyCount = 2;
            fifthParams.HasReport = false;

            result.ItemParams.Add(firstItem);
            result.ItemParams.Add(secondItem);
            result.ItemParams.Add(thirdItem);
            result.ItemParams.Add(fourthItem);
            result.ItemParams.Add(fifthParams);
            return result;
        }

        private FakeRallyListItemParams GetFakeItemParams()
        {
            var myPlanet = GameClient.Instance.User.Planets.Planet;
            var planet = GameClient.Instance.UserGalaxy.GetEntity(myPlanet.Id) as SA.Shared.Logic.Modules.World.GalaxyLogic.GalaxyPlanet;
            var result = new FakeRallyListItemParams()
            {
                AllyCount = 5,
                AllyMaxCount = 10,
                AllyPlanet = planet,
                AllyPower = 100500000,
                EnemyPlanet = planet,
                EnemyPower = 573894,
                EnemyCount = 1,
                HasReport = true,
                IsCurrent = false,
                MissionType = JointMissionType.Rally,
                MissionState = JointMissionState.Ready,
            };
            return result;
        }
    }

}
