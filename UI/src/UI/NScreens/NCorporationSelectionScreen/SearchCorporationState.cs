/*
 * Runs the search panel of the corporation selection screen. Each call to Find restarts the shared
 * wrap-content bridge on a new search collection for the given text and passes this state as the
 * collection's listener. CollectionChanged then hides the spinner and shows or hides the "no
 * items" container. Activate runs Find with an empty string, so the panel opens without a spinner.
 */
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using QUATELOR.Widgets.Deprecated.NContentModes;
using UnityEngine;

namespace UI.NScreens.NCorporationSelectionScreen
{
    public class SearchCorporationState : ComponentState, ICorporationCollectionListener
    {
        [SerializeField]
        protected GameObject ContainerList;

        [SerializeField]
        protected GameObject ContainerNoItems;

        [SerializeField]
        protected NScrollView ScrollView;

        [SerializeField]
        protected QUATELOR.Widgets.WrapContent.NWrapContent WrapContent;
        [SerializeField] private RecommendedCorporationRewardContainer _rewardContainer = null;
        [SerializeField] private GameObject _gameObjectSpiner = null;
        [SerializeField] private GameObject _gameObjectIconNoResult = null;

        /// <summary>
        /// Built in Init. Find uses it without a null check, so Init must come before Activate or
        /// Find.
        /// </summary>
        protected NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen> AdaptableView;

        public virtual void Init(RecommendedCorporationScreenView screen)
        {
            AdaptableView = new NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen>(ScrollView, WrapContent, screen);
        }
        
        public override void Activate()
        {
            base.Activate();
            // The empty query resets the panel. The comparisons in Find keep the spinner and the
            // no-result icon hidden in this case.
            Find(string.Empty);
        }

        public void Find(string findText)
        {
            // The spinner and the no-result icon show only for non-empty text. Find("") turns both
            // off. A null argument is not equal to string.Empty, so null turns them on.
            _gameObjectSpiner.SetActive(findText != string.Empty);
            ContainerNoItems.SetActive(false);
            _gameObjectIconNoResult.SetActive(findText != string.Empty);

            // Replacing the collection on every call discards the previous search results in the
            // bridge.
            AdaptableView.Activate(new CorporationsSearchCollection(findText, this));
        }

        public override void Deactivate()
        {
            ContainerNoItems.SetActive(false);
            if (AdaptableView != null)
            {
                AdaptableView.Deactivate();
            }

            base.Deactivate();
        }

        public void CollectionChanged(bool nonEmpty)
        {
            // Any result, empty or not, ends the loading state. Only the "no items" container
            // depends on nonEmpty.
            _gameObjectSpiner.SetActive(false);
            if (nonEmpty)
            {
                ContainerNoItems.SetActive(false);
            }
            else
            {
                ContainerNoItems.SetActive(true);
            }
        }
    }
}
