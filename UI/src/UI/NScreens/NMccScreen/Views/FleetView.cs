/*
 * Thin wrapper that passes setup and display on to its ship list: Init calls Reinit and ShowFor
 * redraws the list.
 */
using UI.NScreens.NMccScreen.Widgets;
using UnityEngine;

namespace UI.NScreens.NMccScreen.Views
{
    public class FleetView : MonoBehaviour
    {
        [SerializeField] private ShipsListView _shipsListView;
        public void Init()
        {
            _shipsListView.Reinit();
        }

        public void ShowFor()
        {
            _shipsListView.ShowFor();
        }

        private void PlanetSelectedHandler()
        {
            _shipsListView.ShowFor();
        }
    }
}
