using System.Collections.Generic;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// One side's technologies in a report (combat or civil): a row per technology made from the item prefab, and the
    /// power the technologies give. Rows are reused when the list is set up again.
    /// </summary>
    public class ReportTechnologiesList : MonoBehaviour
    {
        [SerializeField] private ReportTechnologyItem _itemPrefab;
        [SerializeField] private UITable _table;
        [SerializeField] private UILabel _powerLabel;
        [SerializeField] private GameObject _emptyContent;

        private readonly List<ReportTechnologyItem> _items = new List<ReportTechnologyItem>();

        public void Setup(List<ReportTechnologyItemParams> technologies, long power)
        {
            var count = technologies != null ? technologies.Count : 0;
            var parent = _table != null ? _table.transform : transform;

            for (int i = 0; i < count; i++)
            {
                if (i == _items.Count)
                {
                    _items.Add(Instantiate(_itemPrefab, parent, false));
                }

                _items[i].gameObject.SetActive(true);
                _items[i].Setup(technologies[i]);
            }

            for (int i = count; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(false);
            }

            CommonUIHelpers.SetLabel(_powerLabel, CommonUIHelpers.PowerValueFormat(power));
            if (_emptyContent != null)
            {
                _emptyContent.SetActive(count == 0);
            }

            if (_table != null)
            {
                _table.Reposition();
            }
        }
    }
}
