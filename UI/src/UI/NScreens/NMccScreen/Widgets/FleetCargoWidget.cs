/*
 * Shows a fleet's cargo either as a free-capacity readout when it carries nothing or as
 * per-resource labels when it carries something, never both at once. UpdateCargo picks the mode.
 * The resource path asks the table to lay itself out again, and the table's reposition callback,
 * hooked up in Start, forces the background anchor to re-attach to the table's new size.
 */
using QUATELOR.Common.Helpers.NConstants;
using SA.Shared.Logic.Storable.UserLogic;
using UI.Helpers;
using UI.NScreens.NMccScreen.Widgets;
using UI.NWidgets.V2;
using UnityEngine;
using Resources = SA.Shared.Logic.Storable.UserLogic.Resources;

namespace UI.NScreens.NMccScreen.Widgets
{
    public class FleetCargoWidget : MonoBehaviour
    {
        [SerializeField]
        private NWidgetPowerVolume _cargoCapacity;
        [SerializeField]
        private GameObject _resourcesContainer;
        [SerializeField]
        private UILabel _polyLabel;
        [SerializeField]
        private UILabel _metalLabel;
        [SerializeField]
        private UILabel _amLabel;

        [SerializeField]
        private UITable _resourcesTable;
        [SerializeField]
        private AnchorToEnabled _backgroundAnchor;

        public void UpdateCargo(Resources resources, decimal capacity)
        {
            // A total within double.Epsilon of zero counts as an empty hold, so the capacity
            // readout is shown instead of the resource list.
            var isResources = System.Math.Abs(resources.Total) > double.Epsilon;

            _cargoCapacity.gameObject.SetActive(!isResources);
            _resourcesContainer.gameObject.SetActive(isResources);

            if(!isResources)
            {
                UpdateCapacity(capacity);
            }
            else
            {
                UpdateResources(resources);
            }
        }
        
        private void UpdateCapacity(decimal capacity)
        {
            var capacityText = Client.Helpers.FlightHelper.FormatCargoCapacity(capacity);
            _cargoCapacity.SetupTextValue(capacityText);
        }

        private void UpdateResources(Resources resources)
        {
            // A label is visible only when its amount is positive: metal 500 with polymer and AM
            // at 0 shows just the metal label. Texts are still written to the hidden labels.
            var hasMetal = resources.Metal> double.Epsilon;
            var hasPoly = resources.Polymer > double.Epsilon;
            var hasAM = resources.AM > double.Epsilon;

            _metalLabel.gameObject.SetActive(hasMetal);
            _polyLabel.gameObject.SetActive(hasPoly);
            _amLabel.gameObject.SetActive(hasAM);

            _metalLabel.text = CommonUIHelpers.FormatResourceHandler(resources.Metal);
            _polyLabel.text = CommonUIHelpers.FormatResourceHandler(resources.Polymer);
            _amLabel.text = CommonUIHelpers.FormatResourceHandler(resources.AM);

            // Layout happens on the table's next update, and its onReposition then calls
            // OnTableReposition.
            _resourcesTable.repositionNow = true;
        }

        private void OnTableReposition()
        {
            // The refresh is forced, so the background re-anchors even when the same target stays
            // active but its size has changed.
            _backgroundAnchor.Refresh(true);    
        }

        private void Start()
        {
            _resourcesTable.onReposition += OnTableReposition;
        }
    }


}
