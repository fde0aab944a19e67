/*
 * Shared base for the two tab states of the corporation selection screen. Init must run before
 * Activate: it stores the screen and builds the bridge that binds the scroll view and wrap content
 * to item views. Activate prepares the search input and subscribes to its submit and cancel
 * events, routing them to virtual hooks that subclasses use to swap collections. Deactivate undoes
 * that. As the collection listener, the state switches between the list container and the no-items
 * container.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using QUATELOR.Widgets;
    using QUATELOR.Widgets.Deprecated.NContentModes;
    using QUATELOR.Widgets.WrapContent;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
    using UI.NWidgets;
    using UnityEngine;

    public abstract class CorporationsSelectionBaseState : ComponentState, ICorporationCollectionListener
    {
        [SerializeField]
        protected GameObject ContainerList;

        [SerializeField]
        protected GameObject ContainerNoItems;

        [SerializeField]
        protected NScrollView ScrollView;

        [SerializeField]
        protected NWrapContent WrapContent;

        [SerializeField]
        protected CorporationSearchInput InputSearch;

        protected NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen>
            AdaptableView;

        private NCorporationSelectionScreen _screen;

        public virtual void Init(NCorporationSelectionScreen screen)
        {
            _screen = screen;
            AdaptableView = new NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen>(
                ScrollView, WrapContent, _screen);
        }

        public override void Activate()
        {
            base.Activate();
            InputSearch.Init();
            InputSearch.Reset();

            InputSearch.Submit += InputSearchOnSubmit;
            InputSearch.Canceled += InputSearchOnCanceled;
        }

        /// <summary>
        /// Reset reuses the cancel path, so a subclass reloads its default list; the screen calls
        /// it when the already active tab is chosen again.
        /// </summary>
        public void Reset()
        {
            InputSearchOnCanceled();
        }

        protected virtual void InputSearchOnCanceled()
        {

        }

        protected virtual void InputSearchOnSubmit(string searchValue)
        {

        }

        public void CollectionChanged(bool nonEmpty)
        {
            if (nonEmpty)
            {
                ContainerList.SetActive(true);
                ContainerNoItems.SetActive(false);
            }
            else
            {
                ContainerList.SetActive(false);
                ContainerNoItems.SetActive(true);
            }
        }

        public override void Deactivate()
        {
            // The null check covers a state deactivated before Init has built the bridge.
            if (AdaptableView != null)
            {
                AdaptableView.Deactivate();
            }
            InputSearch.Submit -= InputSearchOnSubmit;
            InputSearch.Canceled -= InputSearchOnCanceled;
            InputSearch.Uninit();
            base.Deactivate();
        }
    }
}
