/*
 * One region row's data: the region, the callback to run when the row is picked, and whether it is
 * picked.
 */
using System;
using SA.Shared.Logic.Parameters.GameParameters;

namespace UI.NSubScreens.NCorporationRegionSelectionSubScreen
{
    public class NCorporationRegionListItemData
    {
        /// <summary>
        /// Writable so both the row and the screen can update it. The row reads it back when it is
        /// bound again.
        /// </summary>
        public bool IsSelected;
        public Regions Region { get; private set; }
        public Action<Regions> Callback { get; private set; }
        public NCorporationRegionListItemData(Regions region, Action<Regions> callback, bool selected)
        {
            Region = region;
            Callback = callback;
            IsSelected = selected;
        }
    }
}
