/*
 * Fills a table with one requirement widget per prerequisite of a given unit, replacing the
 * widgets of any earlier Init. Init looks up the unit, destroys the old widgets, creates the new
 * ones under the table and sets a flag; LateUpdate sees the flag and repositions the table once.
 */
using System.Collections.Generic;
using System.Linq;
using UI.NScreens.ShipyardScreen.States;
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Widgets
{
    public class UnlockRequirementsPanel : MonoBehaviour
    {
        [SerializeField]
        private UITable _itemsTable;
        [SerializeField]
        private GameObject _requirementWidgetPrefab;

        private UnlockRequirementsPanelController _controller;
        
        private bool _tableUpdated;
        private readonly List<GameObject> _requirementWidgets = new List<GameObject>();

        public void Init(string unitId)
        {
            _controller = new UnlockRequirementsPanelController(unitId);
            Clear();
            // OfType keeps only prerequisites that are EntityParams, since the widgets are
            // activated with that type.
            var prerequisites = GameClient.Instance.PlanetProvider.UserPlanet.GetAllEntityPrerequisites(_controller.Unit).OfType<SA.Shared.Logic.Parameters.GameParameters.EntityParams>();
            foreach (var prerequisite in prerequisites)
            {
                var item = Core.Utilities.GameObject.GameObjectUtilities.Instantiate(_requirementWidgetPrefab).transform;
                // After re-parenting, local position and scale are reset so each widget starts at
                // the table origin at unit scale before the table lays it out.
                item.parent = _itemsTable.transform;
                item.localPosition = Vector3.zero;
                item.localScale = Vector3.one;
                var requirementWidget = item.GetComponent<UnlockRequirementWidget>();
                requirementWidget.Initialize();
                requirementWidget.Activate(new ViewParams<SA.Shared.Logic.Parameters.GameParameters.EntityParams>(prerequisite), false);
                _requirementWidgets.Add(requirementWidget.gameObject);
            }
            _tableUpdated = true;
        }
        
        private void Clear()
        {
            foreach (var requirementWidget in _requirementWidgets)
            {
                // Unity destroys the objects at the end of the frame, but the list is cleared at
                // once, so a new Init starts from an empty list.
                Destroy(requirementWidget);
            }
            _requirementWidgets.Clear();
        }

        void LateUpdate()
        {
            if (_tableUpdated)
            {
                // The flag is cleared first, so each Init causes exactly one reposition.
                _tableUpdated = false;
                _itemsTable.Reposition();
            }
        }
    }
}
