/*
 * Shows the region rows in a wrapped scroll list and passes itself as the parent each row
 * receives. Setup hands the given list to a bridge that binds NCorporationRegionSelectionItem rows
 * to NCorporationRegionListItemData entries, so row state lives in the data entries.
 */
using Core.Utilities.ExtendedTypes;
using QUATELOR.Widgets;
using UnityEngine;
using QUATELOR.Widgets.WrapContent;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

namespace UI.NSubScreens.NCorporationRegionSelectionSubScreen
{
    public class NCorporationRegionList : MonoBehaviour, IListItemParent
    {
        [SerializeField] private NWrapContentContext _wrapContext;
        [SerializeField] private NScrollView _scrollView;

        private NWrapContentBridge<NCorporationRegionSelectionItem, NCorporationRegionListItemData, NCorporationRegionList> _wrapContentBridge;
        public void Setup(ExtendedList<NCorporationRegionListItemData> list)
        {
            // The bridge is made only once; each Setup binds the rows to the list it is given.
            if (_wrapContentBridge == null)
            {
                _wrapContentBridge = new NWrapContentBridge<NCorporationRegionSelectionItem, NCorporationRegionListItemData, NCorporationRegionList>(_wrapContext, this);
            }
            _wrapContentBridge.Activate(list);
        }
    }
}
