/*
 * Lists a unit's prerequisite entries from GameParams as label rows. Rows are reused across Setup
 * calls, and the surplus is hidden. An unknown unit id, or a unit with null entries, gives an
 * empty array, which hides every row and shows the empty content. Setup finishes by calling
 * Invalidate, which callers can also call alone.
 */
using System.Collections.Generic;
using SA.Shared.Logic.Parameters.GameParameters;
using UI.Helpers;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The technologies a unit needs, one row per requirement ("name level"), made from the row prefab. Invalidate
    /// lays the rows out again once the panel is visible.
    /// </summary>
    public class UnitTechnologiesView : MonoBehaviour
    {
        [SerializeField] private UILabel _rowPrefab;
        [SerializeField] private UITable _table;
        [SerializeField] private UIScrollView _scrollView;
        [SerializeField] private GameObject _emptyContent;

        private readonly List<UILabel> _rows = new List<UILabel>();

        public void Setup(string unitId)
        {
            var unit = GameParams.Instance.GetUnitParams(unitId);
            var requirements = unit != null && unit.Entities != null ? unit.Entities : new PrerequisitesParams.Entity[0];
            var parent = _table != null ? _table.transform : transform;

            for (int i = 0; i < requirements.Length; i++)
            {
                // A row is only appended when the pool runs out, so the pool grows to the longest
                // list shown and rows are never destroyed here.
                if (i == _rows.Count)
                {
                    _rows.Add(Instantiate(_rowPrefab, parent, false));
                }

                _rows[i].gameObject.SetActive(true);
                // Example: an entry whose tech name is N and whose Level is 3 shows as "N 3".
                _rows[i].text = CommonUIHelpers.GetTechName(requirements[i].Id) + " " + requirements[i].Level;
            }

            for (int i = requirements.Length; i < _rows.Count; i++)
            {
                _rows[i].gameObject.SetActive(false);
            }

            if (_emptyContent != null)
            {
                _emptyContent.SetActive(requirements.Length == 0);
            }

            Invalidate();
        }

        public void Invalidate()
        {
            if (_table != null)
            {
                _table.Reposition();
            }

            if (_scrollView != null)
            {
                // The scroll view is reset after Reposition, so it measures the new layout.
                _scrollView.ResetPosition();
            }
        }
    }
}
