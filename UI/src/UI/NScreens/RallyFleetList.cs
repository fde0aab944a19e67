using System.Collections.Generic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// The fleet of a rally flight in the flight details: where it flies from, its total power and an item per unit
    /// type with its count. Items are reused when the list is set up again.
    /// </summary>
    public class RallyFleetList : MonoBehaviour
    {
        [SerializeField] private FleetUnitItem _itemPrefab;
        [SerializeField] private UIGrid _grid;
        [SerializeField] private UILabel _powerLabel;
        [SerializeField] private UILabel _homePlanetLabel;

        private readonly List<FleetUnitItem> _items = new List<FleetUnitItem>();

        public void Setup(List<UnitInfo> units, long power, GalaxyEntity homePlanet)
        {
            var list = units ?? new List<UnitInfo>();
            var parent = _grid != null ? _grid.transform : transform;

            for (int i = 0; i < list.Count; i++)
            {
                if (i == _items.Count)
                {
                    _items.Add(Instantiate(_itemPrefab, parent, false));
                }

                _items[i].gameObject.SetActive(true);
                _items[i].Init(null, list[i].Id, FleetUnitItem.ShipItemNarrowType.Mcc, list[i].Count);
            }

            for (int i = list.Count; i < _items.Count; i++)
            {
                _items[i].gameObject.SetActive(false);
            }

            CommonUIHelpers.SetLabel(_powerLabel, CommonUIHelpers.PowerValueFormat(power));
            CommonUIHelpers.SetLabel(_homePlanetLabel, homePlanet != null ? homePlanet.Name : string.Empty);

            if (_grid != null)
            {
                _grid.Reposition();
            }
        }
    }
}
