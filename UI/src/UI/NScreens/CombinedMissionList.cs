/*
 * Shows a list of joint-mission rows built from the parameters handed to the view. When separation
 * is on and any mission is in flight, those rows are moved after the others, marked by a
 * separator, and the table is laid out again. The view model supplies that decision, and the view
 * keeps a pool of row instances across activations.
 */
using QUATELOR.Common.BaseMVVM;
using SA.Shared.Logic.Modules.UserLogic.UserPlanetLogic;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UI.NScreens
{
    public class CombinedMissionListParams : ViewParamsBase
    {
        public bool SeparateInFlightItems { get; set; }
    }

    public class FakeCombinedMissionListParams : CombinedMissionListParams
    {
        public List<RallyListItemParams> ItemParams { get; set; }
    }

    public class CombinedMissionListViewModel : ViewModelBase<CombinedMissionListParams>
    {
        public bool HasItems => true;
        /// <summary>
        /// True only when the parameters are the fake subtype and at least one item is in flight;
        /// `== true` turns a null result into false.
        /// </summary>
        public bool HasInFlightItems => (ViewParams as FakeCombinedMissionListParams)?.ItemParams.Any(i => ((FakeRallyListItemParams)i).MissionState == JointMissionState.InFlight) == true;
        public bool SeparateInFlightItems => ViewParams.SeparateInFlightItems && HasInFlightItems;
    }

    /// <summary>
    /// A list of joint missions (rallies or reinforcements): a row per mission in the table, and, when the missions
    /// in flight are kept apart, those rows under the in-flight separator at the end. Rows are reused when the list
    /// is set up again.
    /// </summary>
    public class CombinedMissionList : ViewExtended<CombinedMissionListViewModel, CombinedMissionListParams>
    {
        [SerializeField] private RallyListItem _itemPrefab;
        [SerializeField] private UITable _table;
        [SerializeField] private GameObject _inFlightSeparator;
        [SerializeField] private GameObject _emptyContent;

        private readonly List<RallyListItem> _items = new List<RallyListItem>();

        protected override void OnActivated(bool instantly)
        {
            var itemParams = (ViewParams as FakeCombinedMissionListParams)?.ItemParams ?? new List<RallyListItemParams>();
            // Stable split that keeps relative order: [A in flight, B, C in flight] becomes [B, A,
            // C].
            var ordered = ViewModel.SeparateInFlightItems
                ? itemParams.Where(i => !IsInFlight(i)).Concat(itemParams.Where(IsInFlight)).ToList()
                : itemParams;
            var parent = _table != null ? _table.transform : transform;

            for (int i = 0; i < ordered.Count; i++)
            {
                // The pool grows one row at a time, so a new row is needed exactly when the index
                // reaches the pool size.
                if (i == _items.Count)
                {
                    var item = Instantiate(_itemPrefab, parent, false);
                    item.Initialize();
                    _items.Add(item);
                }

                _items[i].gameObject.SetActive(true);
                // Deactivating first resets a reused row before it is bound to new parameters.
                _items[i].Deactivate(true);
                _items[i].Activate(ordered[i], instantly);
            }

            // Rows left over from a longer earlier list are hidden rather than destroyed, so they
            // can be reused later.
            for (int i = ordered.Count; i < _items.Count; i++)
            {
                _items[i].Deactivate(true);
                _items[i].gameObject.SetActive(false);
            }

            if (_inFlightSeparator != null)
            {
                _inFlightSeparator.SetActive(ViewModel.SeparateInFlightItems);
                var firstInFlight = ordered.FindIndex(IsInFlight);
                if (ViewModel.SeparateInFlightItems && firstInFlight >= 0)
                {
                    // Within a shared parent, taking the first in-flight row's index pushes that
                    // row down one, so the separator sits just above it.
                    _inFlightSeparator.transform.SetSiblingIndex(_items[firstInFlight].transform.GetSiblingIndex());
                }
            }

            if (_emptyContent != null)
            {
                _emptyContent.SetActive(ordered.Count == 0);
            }

            if (_table != null)
            {
                // Relayout after rows were shown, hidden or reordered.
                _table.Reposition();
            }
        }

        protected override void OnDeinitialized()
        {
            foreach (var item in _items)
            {
                // Skips entries Unity already reports as destroyed.
                if (item != null)
                {
                    item.Deinitialize();
                    Destroy(item.gameObject);
                }
            }

            _items.Clear();
        }

        /// <summary>
        /// Parameters that are not the fake subtype always count as not in flight.
        /// </summary>
        private static bool IsInFlight(RallyListItemParams itemParams)
        {
            var fake = itemParams as FakeRallyListItemParams;
            return fake != null && fake.MissionState == JointMissionState.InFlight;
        }
    }
}
