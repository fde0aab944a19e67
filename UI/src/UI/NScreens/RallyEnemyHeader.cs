/*
 * Shows the rally target's planet info and flag, plus the power of the first enemy side. Setup
 * subscribes to that side's slot updates so the power label stays current, and Deactivate removes
 * the subscription.
 */
using QUATELOR.Widgets;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UI.NWidgets;
using UnityEngine;

namespace UI.NScreens
{
    public class RallyEnemyHeader : MonoBehaviour
    {
        [SerializeField]
        private UILabel _powerLabel;

        [SerializeField]
        private GalaxyEntityInfoWidget _entityInfo;

        [SerializeField]
        private NCorpFlagWidget _flag;

        private RallySide _enemy;

        public void Setup(RallyModel model)
        {
            // This header shows only the first enemy side, so Enemies must not be empty.
            _enemy = model.Enemies[0];
            // The side's event holds a reference to this header until Deactivate runs.
            _enemy.SlotsUpdated += RefreshHeader;
            // The planet shown is the rally target, not an enemy commander.
            _entityInfo.Setup(model.Target);
            _flag.Setup(model.Target);
            
            RefreshHeader();
        }
        
        public void Deactivate()
        {
            // Null only when Setup never ran, so an early Deactivate does nothing.
            if (_enemy != null)
            {
                _enemy.SlotsUpdated -= RefreshHeader;
            }
        }
        
        private void RefreshHeader()
        {
            _powerLabel.text = CommonUIHelpers.PowerValueFormat(_enemy.TotalPower);
        }
    }
}
