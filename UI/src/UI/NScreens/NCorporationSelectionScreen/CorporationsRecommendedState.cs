/*
 * Recommended tab state: it shows recommended corporations on activation and when a search is
 * canceled, and shows search results for submitted text.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

    public class CorporationsRecommendedState : CorporationsSelectionBaseState
    {
        public override void Activate()
        {
            base.Activate();
            // Each call creates a new collection, and its constructor issues a fresh request.
            AdaptableView.Activate(new CorporationsRecommendedCollection(this));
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
            
            AdaptableView.Activate(new CorporationsRecommendedCollection(this));
        }
    }
}
