/*
 * Holds a CorporationExtendedInfo for the selection screen; only the constructor and the class
 * itself can set it.
 */
using SA.Shared.Logic.Transferable.Corporations;

namespace UI.NScreens.NCorporationSelectionScreen
{
    public class CorporationFullViewModel
    {
        public CorporationFullViewModel(CorporationExtendedInfo corporation)
        {
            Corporation = corporation;
        }

        public CorporationExtendedInfo Corporation { get; private set; }
    }
}
