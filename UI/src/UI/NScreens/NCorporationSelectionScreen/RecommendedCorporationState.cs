/*
 * Runs the recommended-corporations panel of the corporation selection screen. Init builds a
 * wrap-content bridge from the scroll view, the wrap content and the owning screen; Activate turns
 * the spinner on and starts that bridge on a new recommended collection, passing this state as the
 * collection's listener. CollectionChanged hides the spinner when the list has entries. When it is
 * empty, it asks the corporation system for top corporations to choose between the "no items"
 * container and the create-first-corporation prompt. Init has to run before Activate, because
 * Activate uses the bridge without a null check.
 */
using System.Collections.Generic;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using QUATELOR.Widgets.Deprecated.NContentModes;
using SA.Shared.Logic.Transferable.Corporations;
using UI.NScreens.LeagueRewardSubScreen.Model;
using SA.Shared.Logic.Storable.Planet;
using UnityEngine;

namespace UI.NScreens.NCorporationSelectionScreen
{
    public class RecommendedCorporationState : ComponentState, ICorporationCollectionListener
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
        [SerializeField] private GameObject _gameObjectRewardPanel = null;
        [SerializeField] private GameObject _gameObjectContainerCreateFirstCorp = null;
        [SerializeField] private GameObject _gameObjectContainerHeader = null;
        [SerializeField] private UILabel _labelDiscription = null;

        /// <summary>
        /// Created only in Init; it is null until then, which is why Deactivate checks it and
        /// Activate does not.
        /// </summary>
        protected NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen> AdaptableView;

        public virtual void Init(RecommendedCorporationScreenView screen)
        {
            AdaptableView = new NWrapContentBridge<CorporationItemView, CorporationFullViewModel, ICorporationSelectionScreen>(ScrollView, WrapContent, screen);
        }

        /// <summary>
        /// Only the true case does anything: it builds a premium-pack reward with Count and
        /// Quantity both 100 and hands it to the reward container. With false, the container keeps
        /// whatever it showed before.
        /// </summary>
        public void ShowReward(bool visible)
        {
            if (visible)
            {
                var item = new CustomPremiumPackInfo();
                item.Count = 100;
                item.Quantity = 100;
                _rewardContainer.Setup(new LeagueItemRewardInfo(item));
            }
        }
        
        public override void Activate()
        {
            _gameObjectSpiner.SetActive(true);
            ContainerNoItems.SetActive(false);
            // Each activation builds a fresh collection, so every call restarts loading from
            // scratch with this state as the listener.
            AdaptableView.Activate(new CorporationsRecommendedCollection(this));

            // The base activation runs last, after the spinner and the empty-state container are
            // already set.
            base.Activate();
        }

        public override void Deactivate()
        {
            ContainerNoItems.SetActive(false);
            // The null check lets Deactivate run safely on a state whose Init was never called.
            if (AdaptableView != null)
            {
                AdaptableView.Deactivate();
            }

            base.Deactivate();
        }

        public void CollectionChanged(bool nonEmpty)
        {
            if (nonEmpty)
            {
                // The spinner is cleared here only for a non-empty list. In the empty case it
                // stays on until the top-corporations request below answers.
                _gameObjectSpiner.SetActive(false);
                ContainerNoItems.SetActive(false);
            }
            else
            {
                // An empty recommended list does not yet decide the message. The result of this
                // request chooses between "create the first corporation" and the plain "no items"
                // view.
                GameClient.Instance.CorporationSystem.Actions.GetTopCorporations(new PageInfo(0, 1), delegate (IList<CorporationExtendedInfo> topCorporations)
                {
                    #region If Actions are Done
                    // Unity's overloaded equality makes a destroyed component compare equal to
                    // null, so the callback stops if the state was destroyed while the request was
                    // pending.
                    if (this == null) return;

                    _gameObjectSpiner.SetActive(false);

                    // A null or empty answer means no corporations exist at all. The header is
                    // hidden and the create-first prompt is shown instead of the "no items"
                    // container.
                    if (topCorporations == null || topCorporations.Count == 0)
                    {
                        _gameObjectContainerHeader.SetActive(false);
                        _gameObjectContainerCreateFirstCorp.SetActive(true);
                        ContainerNoItems.SetActive(false);
                    }
                    else
                    {
                        // Corporations do exist but none were recommended, so only the "no items"
                        // container is shown.
                        ContainerNoItems.SetActive(true);
                    }
                    #endregion
                });
            }
        }
    }
}
