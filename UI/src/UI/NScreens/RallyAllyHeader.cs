/*
 * Shows the allied side of a rally: the commander planet's info and flag, plus the allies' total
 * power and user count. Text keys are chosen by the rally's mission type. Setup subscribes to the
 * ally slot updates and refreshes at once, and Deactivate removes that subscription.
 */
using QUATELOR.Localization;
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyAllyHeader : MonoBehaviour
    {
        [SerializeField]
        private UILabel _powerLabel;

        [SerializeField]
        private GalaxyEntityInfoWidget _entityInfo;

        [SerializeField]
        private NCorpFlagWidget _flag;

        [SerializeField]
        private UILabel _attackersCountLabel;

        [SerializeField]
        private UILabel _powerDescriptionLabel;

        private RallyModel _model;

        public void Setup(RallyModel model)
        {
            _model = model;
            _model.Ally.SlotsUpdated += RefreshHeader;

            GalaxyPlanet commander = model.Ally.Commander.Planet;
            _entityInfo.Setup(commander);
            _flag.Setup(commander);

            // The power description is set once here, while only power and user count change in
            // RefreshHeader; the dictionary lookup uses the mission type as its key.
            _powerDescriptionLabel.text = NLocaleSystem.GetString(RallySettings.AllyPowerKeys[_model.MissionType]).ToUpperInvariant();

            RefreshHeader();
        }

        public void Deactivate()
        {
            // The null check lets Deactivate run safely before Setup has ever been called.
            if (_model != null)
            {
                _model.Ally.SlotsUpdated -= RefreshHeader;
            }
        }

        private void RefreshHeader()
        {
            _powerLabel.text = CommonUIHelpers.PowerValueFormat(_model.Ally.TotalPower);

            string attackersText = NLocaleSystem.GetString(RallySettings.AllyCountKeys[_model.MissionType]);
            // The localized text is a format string that takes the user count as its only
            // argument, and the result is upper-cased.
            _attackersCountLabel.text = string.Format(attackersText, _model.Ally.UserCount).ToUpperInvariant();
        }
    }
}
