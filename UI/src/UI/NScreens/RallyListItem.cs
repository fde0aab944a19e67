using Core.Utilities.Extensions;
using QUATELOR.Common;
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using System.Collections.Generic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyListItem : ViewBase<RallyListItemViewModel, RallyListItemParams>
    {
        [SerializeField] private GalaxyEntityInfoWidget _allyInfo;
        [SerializeField] private GalaxyEntityInfoWidget _enemyInfo;
        [SerializeField] private GameObject _currentHighlightSprite;
        [SerializeField] private UILabel _allyCountLabel;
        [SerializeField] private UILabel _enemyPowerLabel;
        [SerializeField] private UILabel _moreCountLabel;
        [SerializeField] private QUATELOR.Localization.QUATELORLabelLocale _allyPowerLocale;
        [SerializeField] private QUATELOR.Localization.QUATELORLabelLocale _enemyPowerLocale;
        [SerializeField] private QUATELOR.Localization.QUATELORLabelLocale _statusLabelLocale;
        [SerializeField] private GalaxyEntityFlag _enemyFlag;
        [SerializeField] private UIProgressBar _flightProgress;
        [SerializeField] private UIButton _showDetailsButton;
        [SerializeField] private UIButton _showOnMapButton;
        [SerializeField] private RallyListItemVisualController _visualController;
        [SerializeField] private List<UILabel> _allyPowerLabels;

        protected override void Subscribe()
        {
            base.Subscribe();
            ViewModel.MissionUpdated += RefreshValues;
            _showDetailsButton.onClick.AddIfNotPresent(OnDetailsButtonClick);
            _showOnMapButton.onClick.AddIfNotPresent(OnMapButtonClick);
        }

        protected override void Unsubscribe()
        {
            base.Unsubscribe();
            ViewModel.MissionUpdated -= RefreshValues;
            _showDetailsButton.onClick.RemoveIfPresent(OnDetailsButtonClick);
            _showOnMapButton.onClick.RemoveIfPresent(OnMapButtonClick);
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);
            _allyInfo.Setup(ViewModel.AllyPlanet);
            _enemyInfo.SetNameLabelFormat(ViewModel.EnemyNameFormat);
            _enemyInfo.Setup(ViewModel.EnemyPlanet);
            _enemyFlag.Setup(ViewModel.EnemyPlanet);

            RefreshValues();
        }

        private void RefreshValues()
        {
            _visualController.Setup(ViewModel.MissionType, ViewModel.MissionState, ViewModel.SingleFleet, ViewModel.MultipleEnemies);
            _currentHighlightSprite.SetActive(ViewModel.IsCurrent);
            var allyPowerText = ValueFormatHelper.ApplyFormatLong(ViewModel.AllyPower, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.Reduct);
            _allyPowerLocale.Id = ViewModel.AllyPowerLocaleKey;
            _allyPowerLabels.ForEach(l => l.text = allyPowerText);
            _enemyPowerLocale.Id = ViewModel.EnemyPowerLocaleKey;
            _enemyPowerLabel.text = ValueFormatHelper.ApplyFormatLong(ViewModel.EnemyPower, QUATELOR.Common.Helpers.NFormatHelperEnums.ValueFormatLong.Reduct);
            _moreCountLabel.text = $"+{ViewModel.EnemiesCount}";
            _allyCountLabel.text = $"{ViewModel.AllyCount}/{ViewModel.AllyMaxCount}";
            _statusLabelLocale.Id = ViewModel.StatusLocaleKey;
        }

        private void OnMapButtonClick()
        {
            Game.GlobalMode.Helpers.GlobalMapModeHelper.ShowObjectOnMap(ViewModel.EnemyPlanet.Id);
        }

        private void OnDetailsButtonClick()
        {
            ShowUIScreen.ShowRallyScreen(ViewModel.EnemyPlanet);
        }
    }

    public class RallyListItemParams : ViewParamsBase
    {
    }

    public class FakeRallyListItemParams : RallyListItemParams
    {
        public JointMissionType MissionType { get; set; }
        public JointMissionState MissionState { get; set; }
        public GalaxyPlanet AllyPlanet { get; set; }
        public GalaxyPlanet EnemyPlanet { get; set; }
        public bool IsCurrent { get; set; }
        public long AllyPower { get; set; }
        public long EnemyPower { get; set; }
        public int EnemyCount { get; set; }
        public int AllyCount { get; set; }
        public int AllyMaxCount { get; set; }
        public bool HasReport { get; set; }
    }
}
