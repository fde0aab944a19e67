/*
 * Builds one toggle tab per enemy side of a reinforce mission and turns tab clicks into selection
 * events. Setup recreates the tabs from the model and registers each with the folding header
 * before refreshing it. SelectTab and DeselectActiveTab change the toggles from code, and
 * Deactivate removes every tab.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


namespace UI.NScreens
{
    public class ReinforceEnemyHeader : MonoBehaviour
    {
        [SerializeField]
        private FoldingTabHeader _tabHeader;
        [SerializeField]
        private UITable _tabsTable;
        [SerializeField]
        private GameObject _reinforceTabPrefab;

        public event Action<RallySide> EnemySideSelected = (RallySide s) => { };
        public event Action EnemySideDeselected = () => { };

        private List<ReinforceTabToggle> _tabItems = new List<ReinforceTabToggle>();


        public void Setup(RallyModel model)
        {
            CreateTabItems(model);
            _tabHeader.Refresh();
        }


        /// <summary>
        /// The active tab is cleared first, so after this call only the matching tab can be on. If
        /// no tab has this side, none stay selected.
        /// </summary>
        public void SelectTab(RallySide side)
        {
            DeselectActiveTab();

            var tab = _tabItems.FirstOrDefault(t => t.Side == side);
            if (tab != null)
            {
                tab.SetValue(true);
            }
        }

        public void DeselectActiveTab()
        {
            var activeTab = _tabItems.FirstOrDefault(t => t.Value);
            if (activeTab != null)
            {
                activeTab.SetValue(false);
            }
        }


        public void Deactivate()
        {
            ClearTabItems();
        }


        private void CreateTabItems(RallyModel model)
        {
            ClearTabItems();

            foreach (var enemy in model.Enemies)
            {
                var obj = Instantiate(_reinforceTabPrefab, Vector3.zero, Quaternion.identity, _tabsTable.transform);
                var toggle = obj.GetComponent<ReinforceTabToggle>();
                toggle.Setup(enemy);
                toggle.ToggleClicked += OnToggleClicked;

                _tabItems.Add(toggle);
                _tabHeader.AddToggle(toggle);
            }
        }

        /// <summary>
        /// Handlers are detached before destroying, so a destroyed toggle cannot call back.
        /// Reparenting takes each tab out of the table right away, since Destroy only takes effect
        /// at the end of the frame.
        /// </summary>
        private void ClearTabItems()
        {
            foreach (var item in _tabItems)
            {
                item.ToggleClicked -= OnToggleClicked;
                item.transform.parent = transform;
                GameObject.Destroy(item.gameObject);
            }
            _tabItems.Clear();
        }


        /// <summary>
        /// Reads the value as it is when the click arrives: a tab that is already on reports
        /// deselection, and a tab that is off reports its side as selected.
        /// </summary>
        private void OnToggleClicked(ReinforceTabToggle toggle)
        {
            if (toggle.Value)
            {
                EnemySideDeselected();
            }
            else
            {
                EnemySideSelected(toggle.Side);
            }
        }
    }
}
