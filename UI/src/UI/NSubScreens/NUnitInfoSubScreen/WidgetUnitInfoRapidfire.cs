/*
 * Lists a unit's rapid-fire entries in one wrap-content list, switchable between two tabs: units
 * it is effective against and units it is vulnerable against. Setup fills two lists from
 * GameParams, and the tab toggles pick which list the shared bridge shows. Init creates the bridge
 * lazily and is called from both Setup and OnEnable, so either of them may run first.
 */
using Core;
using Core.Utilities.ExtendedTypes;
using Core.Utilities.Extensions;
using QUATELOR.Widgets.WrapContent;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NFleetConstructionScreen.Items;
using UnityEngine;

namespace UI.NSubScreens.NUnitInfoSubScreen
{
    public class WidgetUnitInfoRapidfire : MonoBehaviour, IListItemParent
    {
        [SerializeField]
        private NWrapContentContext _wrapContext;
        [SerializeField]
        private UIToggle _effectiveAgainstTab;
        [SerializeField]
        private UIToggle _vulnerableAgainstTab;

        private NWrapContentBridge<NFleetRapidFireItem, UnitParams.RapidFire, IListItemParent> _wrapContentBridge;
        private ExtendedList<UnitParams.RapidFire> _effectiveAgainstList = new ExtendedList<UnitParams.RapidFire>();
        private ExtendedList<UnitParams.RapidFire> _vulnerableAgainstList = new ExtendedList<UnitParams.RapidFire>();
        private bool _isInited;
        /// <summary>
        /// Tracks which list is active: -1 for none, 1 for effective-against, 2 for
        /// vulnerable-against. It is used to skip re-activating the list already shown.
        /// </summary>
        private int _state = -1;

        public void Setup(UnitParams unitParams)
        {
            Init();

            // Each list is cleared and refilled inside one transaction, and a null or empty lookup
            // leaves the list empty.
            _effectiveAgainstList.StartTransaction();
            _effectiveAgainstList.Clear();
            var rapidFires = GameParams.Instance.GetRapidFiresFor(unitParams.Id);
            if (rapidFires != null && rapidFires.Length > 0)
            {
                _effectiveAgainstList.AddRange(GameParams.Instance.GetRapidFiresFor(unitParams.Id));
            }

            _effectiveAgainstList.CommitTransaction();

            _vulnerableAgainstList.StartTransaction();
            _vulnerableAgainstList.Clear();
            var rapidFiresAgainst = GameParams.Instance.GetRapidFiresAgainst(unitParams.Id);
            if (rapidFiresAgainst != null && rapidFiresAgainst.Count > 0)
            {
                _vulnerableAgainstList.AddRange(rapidFiresAgainst);
            }

            _vulnerableAgainstList.CommitTransaction();
        }

        private void OnEnable()
        {
            Init();

            // Resetting _state to -1 makes the TabStateChanged call below activate the bridge even
            // if the same tab was shown before the widget was disabled.
            _state = -1;
            // The first tab is forced on and the second off each time the widget is enabled.
            _effectiveAgainstTab.Set(true, true);
            _vulnerableAgainstTab.Set(false, true);

            _effectiveAgainstTab.onChange.AddIfNotPresent(TabStateChanged);
            _vulnerableAgainstTab.onChange.AddIfNotPresent(TabStateChanged);

            TabStateChanged();
        }

        private void OnDisable()
        {
            _effectiveAgainstTab.onChange.RemoveIfPresent(TabStateChanged);
            _vulnerableAgainstTab.onChange.RemoveIfPresent(TabStateChanged);
        }

        private void TabStateChanged()
        {
            // If neither toggle is on, the bridge keeps its current list.
            if (_effectiveAgainstTab.value)
            {
                if (_state == 1) return;
                _state = 1;

                _wrapContentBridge.Activate(_effectiveAgainstList);
            }
            else if (_vulnerableAgainstTab.value)
            {
                if (_state == 2) return;
                _state = 2;

                _wrapContentBridge.Activate(_vulnerableAgainstList);
            }
        }

        private void Init()
        {
            if (_isInited) return;
            _isInited = true;

            _wrapContentBridge = new NWrapContentBridge<NFleetRapidFireItem, UnitParams.RapidFire, IListItemParent>(_wrapContext, this);
        }
    }
}
