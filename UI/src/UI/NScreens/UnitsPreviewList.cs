/*
 * Fills a table with one unit item per unit entry, showing its id and count, and can toggle a mark
 * for more units.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Storable.UserLogic;
using UnityEngine;


namespace UI.NScreens
{
    public class UnitsPreviewList : MonoBehaviour
    {
        [SerializeField]
        private UITable _unitsTable;
        [SerializeField]
        private GameObject _moreUnitsMark;

        [SerializeField]
        private GameObject _unitItemPrefab;


        private List<RallyUnitItem> _unitItems = new List<RallyUnitItem>();


        /// <summary>
        /// Appends to any existing items, so call ClearItems first when replacing the list.
        /// repositionNow asks the table to lay out the new children.
        /// </summary>
        public void Setup(List<UnitInfo> units)
        {
            foreach (var unit in units)
            {
                var obj = Instantiate(_unitItemPrefab, Vector3.zero, Quaternion.identity, _unitsTable.transform);
                var item = obj.GetComponent<RallyUnitItem>();
                item.Setup(unit.Id, unit.Count);
                _unitItems.Add(item);
            }

            _unitsTable.repositionNow = true;
        }

        public void SetMoreUnitsMark(bool show)
        {
            _moreUnitsMark.SetActive(show);
        }

        public void ClearItems()
        {
            foreach (var item in _unitItems)
            {
                // Detached to no parent so the table stops counting it before the deferred Destroy
                // runs.
                item.transform.parent = null;
                GameObject.Destroy(item.gameObject);
            }
            _unitItems.Clear();
        }
    }
}
