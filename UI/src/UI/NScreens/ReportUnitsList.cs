using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The units of one kind (ships or turrets) of a report side: a row per unit type with how many there were and how
    /// many were lost. Rows are reused when the list is set up again.
    /// </summary>
    public class ReportUnitsList : MonoBehaviour
    {
        [SerializeField] private ReportUnitItem _itemPrefab;
        [SerializeField] private UIGrid _grid;

        private readonly List<ReportUnitItem> _items = new List<ReportUnitItem>();

        public void Setup(List<UnitInfo> total, List<UnitInfo> destroyed)
        {
            var units = total ?? new List<UnitInfo>();
            var parent = _grid != null ? _grid.transform : transform;

            for (int i = 0; i < units.Count; i++)
            {
                if (i == _items.Count)
                {
                    _items.Add(Instantiate(_itemPrefab, parent, false));
                }

                var unit = units[i];
                var lost = destroyed != null ? destroyed.Where(d => d.Id == unit.Id).Sum(d => (long)d.Count) : 0L;
                _items[i].gameObject.SetActive(true);
                _items[i].Setup(unit.Id, unit.Count, lost);
            }

            for (int i = units.Count; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(false);
            }

            if (_grid != null)
            {
                _grid.Reposition();
            }
        }
    }
}
