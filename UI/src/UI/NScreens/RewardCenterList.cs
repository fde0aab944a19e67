/*
 * Lists the user's rewards in a scroll view that recycles item objects through a wrap content.
 * Setup builds the data provider, has the height controller sort and measure it, and defers the
 * actual layout to the next Update. A special-offer block sits below the list or the empty-state
 * widget, and is shown only once the promo atlas texture is available. When a reward container
 * reports a change, the reward is re-measured or removed, and the list is laid out again and
 * clamped to its bounds.
 */
using System.Collections.Generic;
using Core.Utilities.Extensions;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using UI.NScreens.LeagueRewardSubScreen;
using UnityEngine;

namespace UI.NScreens
{
    public class RewardCenterList : MonoBehaviour
    {
        [SerializeField] private NVarWrapContent _wrapContent;
        [SerializeField] private NScrollView     _scrollView;
        [SerializeField] private UIWidget        _noRewardsWidget;
        [SerializeField] private GameObject      _specialOfferContainer;
        [SerializeField] private UIRect          _centeringAnchor;
        [SerializeField] private RewardItemFxPanel _fxPanel;
        [SerializeField] private RewardListHeightController _heightController;
        [SerializeField] private List<RewardContainer> _rewardContainers;

        private RewardListDataProvider _provider;
        private bool                   _needSetup;
        private bool                   _scrollToBottom;

        /// <summary>
        /// Returns -1 when the reward is not in the provider's list.
        /// </summary>
        public int GetIndex(CustomRewardModel reward)
        {
            return _provider.Rewards.IndexOf(reward);
        }

        public void Setup()
        {
            Subscribe();
            // The provider must exist before _heightController.Setup, which sorts its reward list
            // and measures every entry. Layout later reads those heights.
            _provider = new RewardListDataProvider(false);
            _heightController.Setup(_provider);
            // Layout waits for Update so it runs after this frame's setup has finished.
            _needSetup = true;
            _specialOfferContainer.SetActive(false);
            // If the atlas texture is missing, it is requested asynchronously and the offer stays
            // hidden until the handler assigns it.
            if (Core.MainApplication.Instance.ResourceStorageCache.PromoAtalsMaterial.mainTexture == null)
            {
                ResourcesAwaiter.Instance.GetResource<Texture>("PromoAtlas", OnTexturesLoadedhandler, gameObject);
            }
            else if (_specialOfferContainer != null)
            {
                _specialOfferContainer.SetActive(true);
            } 
        }

        public void ScrollToBottom()
        {
            // Only sets a flag that Update consumes. If it is set before the deferred setup runs,
            // it is also passed as the recenter argument.
            _scrollToBottom = true;
        }

        private void OnTexturesLoadedhandler(SA.Common.Resources.IResource<Texture> resource)
        {
            // A failed or empty load leaves the special offer hidden.
            if (resource?.Asset == null)
            {
                return;
            }

            Core.MainApplication.Instance.ResourceStorageCache.PromoAtalsMaterial.mainTexture = resource.Asset;
            if (_specialOfferContainer != null)
            {
                _specialOfferContainer.SetActive(true);
            }
        }

        private void SetupWrapContent(bool recenter)
        {
            _wrapContent.onInitializeItem = OnInitializeItem;
            // Reserves space at the bottom of the scroll area for the special-offer block.
            _wrapContent.BotOffset = _specialOfferContainer.GetComponent<UIWidget>().height;
            _wrapContent.minIndex = 0;
            UpdateWrapContent(recenter);
        }

        private void UpdateWrapContent(bool centerOnTop)
        {
            SetupNoRewardsWidget(_provider.Rewards.Count > 0);
            List<float> heights = _heightController.GetItemHeights();
            // An empty list gives a maxIndex of -1.
            _wrapContent.maxIndex = _provider.Rewards.Count - 1;
            _wrapContent.SetChildrensPosition(heights, centerOnTop);
            RepositionSpecialOffer();
        }

        private void SetupNoRewardsWidget(bool hasRewards)
        {
            _noRewardsWidget.gameObject.SetActive(!hasRewards);
            _noRewardsWidget.transform.localPosition = _wrapContent.transform.localPosition;
            // Uses the panel height minus the soft clip on both edges. A panel of 800 with
            // clipSoftness.y 10 gives 780, and with a 200-high offer block the empty widget
            // becomes 580.
            int panelHeight = Mathf.RoundToInt(_scrollView.panel.height - (_scrollView.panel.clipSoftness.y * 2));
            int emptyWidgetHeight = panelHeight - _specialOfferContainer.GetComponent<UIWidget>().height;
            _noRewardsWidget.height = emptyWidgetHeight;
        }

        private void RepositionSpecialOffer()
        {
            // The default offer position is just below the empty widget. With rewards present,
            // Mathf.Min takes the lower of that and the position under the items.
            float position = _noRewardsWidget.transform.localPosition.y - _noRewardsWidget.height;
            if (_provider.Rewards.Count > 0)
            {
                float baseLine = _wrapContent.transform.localPosition.y - ( _wrapContent.ItemsSizeSum - _specialOfferContainer.GetComponent<UIWidget>().height);
                position = Mathf.Min(position, baseLine);
            }

            Vector3 postionition = _specialOfferContainer.transform.localPosition;
            postionition.y = position;
            _specialOfferContainer.transform.localPosition = postionition;
        }
        

        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Recycled objects whose real index falls outside the data are hidden instead of being
            // filled.
            bool dataExists = realIndex >= 0 && realIndex < _provider.Rewards.Count;
            go.SetActive(dataExists);
            if (!dataExists)
            {
                return;
            }

            CustomRewardModel reward = _provider.Rewards[realIndex];
            int height = _heightController.GetItemHeight(reward);
            RewardContainer container = go.GetComponent<RewardContainer>();
            container.Setup(reward, _fxPanel, height);
        }

        private void Subscribe()
        {
            foreach (RewardContainer container in _rewardContainers)
            {
                // Removing before adding keeps repeated Setup calls from subscribing the same
                // handler twice.
                container.RewardUpdated -= UpdateItem;
                container.RewardUpdated += UpdateItem;
            }
        }

        private void UpdateItem(CustomRewardModel reward)
        {
            // An empty reward is dropped from both the height cache and the provider.
            // GetItemHeights looks up a height for every provider entry, so the two must stay in
            // step.
            bool hasItems = reward.HasItems;
            if (!hasItems)
            {
                _heightController.RemoveHeight(reward);
                _provider.RemoveReward(reward);
            }
            else
            {
                _heightController.UpdateHeight(reward);   
            }

            UpdateWrapContent(false);
            // Recomputes the scroll bounds for the new content size and snaps back inside them
            // without spring animation.
            _scrollView.InvalidateBounds();
            _scrollView.DisableSpring();
            _scrollView.RestrictWithinBounds();
        }

        private void OnDisable()
        {
            // Clears each container's cached reward so its Setup does not skip rebuilding after
            // the list is shown again.
            _rewardContainers.ForEach(i => i.Reset());
        }

        private void Update()
        {
            if (_needSetup)
            {
                _needSetup = false;
                SetupNoRewardsWidget(_provider.Rewards.Count > 0);
                SetupWrapContent(_scrollToBottom);
                _scrollView.OnContentRefreshed(null);
                _scrollView.DisableSpring();
                _scrollView.RestrictWithinBounds();
                _centeringAnchor.UpdateAnchors();
            }

            // Runs after the setup block in the same frame. The drag amount (0, 1) moves to the
            // bottom, and WrapContent then refills the recycled items for that position.
            if (_scrollToBottom)
            {
                _scrollToBottom = false;
                _scrollView.SetDragAmount(0f, 1f, false);
                _wrapContent.WrapContent();
            }
        }
    }
}
