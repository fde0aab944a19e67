/*
 * Shows one side of a rally: Setup fills in the planet's info and flag, and SetPower updates the
 * power label on its own, so it can be called again whenever the power changes.
 */
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallySideWidget : MonoBehaviour
    {
        [SerializeField]
        private UILabel _powerLabel;

        [SerializeField]
        private GalaxyEntityInfoWidget _entityInfo;

        [SerializeField]
        private NCorpFlagWidget _flag;

        public void Setup(GalaxyPlanet planet)
        {
            _entityInfo.Setup(planet);
            _flag.Setup(planet);
        }

        public void SetPower(long power)
        {
            // Formats the power with the same shared helper that the ally header uses.
            _powerLabel.text = CommonUIHelpers.PowerValueFormat(power);
        }
    }
}
