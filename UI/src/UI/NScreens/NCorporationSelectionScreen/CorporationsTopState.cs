/*
 * Top tab state: it loads top corporations on activation and on search cancel, and loads search
 * results on submit, each time by handing the bridge a new collection.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

    public class CorporationsTopState : CorporationsSelectionBaseState
    {
        public override void Activate()
        {
            // The base call comes first because it initializes the search input and subscribes to
            // its events.
            base.Activate();

            AdaptableView.Activate(new CorporationsTopCollection(this));
        }

        protected override void InputSearchOnSubmit(string searchValue)
        {
            base.InputSearchOnSubmit(searchValue);

            AdaptableView.Activate(
                new CorporationsSearchCollection(searchValue, this));
        }

        protected override void InputSearchOnCanceled()
        {
            base.InputSearchOnCanceled();
            
            AdaptableView.Activate(new CorporationsTopCollection(this));
        }
    }
}
