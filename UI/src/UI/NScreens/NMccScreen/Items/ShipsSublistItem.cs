/*
 * Builds one category section of the MCC fleet list. Init stores the category and writes the
 * localized title. ShowFor reads the stored category, so Init has to run first. Each ShowFor
 * destroys the previous rows and creates a FleetUnitItem prefab instance under the table for every
 * unit type of the category that the current planet owns at least one of.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Base;
using Core.Utilities.GameObject;
using QUATELOR.Localization;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Items
{
    /// <summary>
    /// One category (military, defence, civil) of the MCC ships list: its title and an item for every unit of the
    /// category that the player's planet holds. ShowFor rebuilds the items from the planet's fleet.
    /// </summary>
    public class ShipsSublistItem : MonoBehaviour
    {
        private const string UnitItemPath = "QUATELORScreens/MccScreen/WidgetFleetUnitItem";

        [SerializeField] private UIWidget _widgetOwn;
        [SerializeField] private UILabel _title;
        [SerializeField] private UITable _table;
        [SerializeField] private GameObject _emptyLabel;

        private readonly List<FleetUnitItem> _items = new List<FleetUnitItem>();
        private UnitParams.CategoryType _category;

        /// <summary>
        /// Falls back to the UIWidget on this object when none is assigned, and caches it in the
        /// field.
        /// </summary>
        public UIWidget WidgetOwn => _widgetOwn != null ? _widgetOwn : (_widgetOwn = GetComponent<UIWidget>());

        public Transform TransformWidgetOwn => WidgetOwn.transform;

        public void Init(UnitParams.CategoryType category)
        {
            _category = category;
            if (_title != null)
            {
                // The key is the enum name in lower case after a fixed prefix, e.g. a category
                // named Civil would give mcc_units_category_civil.
                _title.text = NLocaleSystem.GetString("mcc_units_category_" + category.ToString().ToLowerInvariant());
            }
        }

        public void ShowFor()
        {
            // Earlier rows are destroyed first so repeated calls don't stack duplicates; the null
            // check skips rows already destroyed elsewhere.
            foreach (var item in _items)
            {
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }

            _items.Clear();

            var planet = GameClient.Instance.User.Planets.Planet;
            // Rows follow the order of the game parameters' unit list, filtered to this category.
            var units = GameParams.Instance.Units.Where(u => u.Category == _category);
            foreach (var unit in units)
            {
                var count = planet.Fleet.GetUnitCount(unit.Id);
                // Unit types with a zero or negative count get no row.
                if (count <= 0)
                {
                    continue;
                }

                // Without a table the rows are parented to this object, and the Reposition below
                // does not lay them out.
                var parent = _table != null ? _table.gameObject : gameObject;
                var item = GameObjectUtilities.Create<FleetUnitItem>(UnitItemPath, parent);
                if (item == null)
                {
                    continue;
                }

                item.Init(planet, unit.Id, FleetUnitItem.ShipItemNarrowType.Mcc, count);
                _items.Add(item);
            }

            if (_emptyLabel != null)
            {
                // Shown only when no row was created, which includes the case where every creation
                // failed.
                _emptyLabel.SetActive(_items.Count == 0);
            }

            if (_table != null)
            {
                _table.Reposition();
            }
        }
    }
}
