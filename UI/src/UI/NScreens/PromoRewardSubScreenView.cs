/*
 * Shows a promo offer's reward items, name, cost and remaining time, and handles buying or
 * leaving. OnActivated rebuilds the item widgets from the parameter model and sets the labels and
 * the buy button, and OnDeactivated destroys the widgets. Update polls the view model every frame,
 * refreshes the countdown and closes the screen once the offer has expired. Hide, CloseScreen and
 * OnActivated share the _screenHiding flag, so CloseScreen requests Back at most once per
 * activation.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;
using Core.Utilities.Extensions;
using QUATELOR.Common.BaseMVVM;
using QUATELOR.Widgets.Tables;
using UI.NScreens.NPromoScreen;
using UI.NWidgets.V2;
using SA.ExtensionMethods;
using QUATELOR.Widgets;

namespace UI.NScreens
{
    public class PromoRewardSubScreenView : ScreenViewBase<PromoRewardSubScreenViewModel, PromoRewardSubScreenParameters>
    {
        [SerializeField]
        private UILabel _headerLabel;
        [SerializeField]
        private UILabel _timeLeftLabel;
        [SerializeField]
        private NTable _rewardsTable;
        [SerializeField]
        private ScrollViewHelper _listHelper;
        [SerializeField]
        private WidgetButtonPromoPurchase _buyButton;
        [SerializeField]
        private UIButton _backButton;
        [SerializeField]
        private GameObject _rewardItemPrefab;

        /// <summary>
        /// Widgets created by CreateRewardItems; they are owned here and destroyed by
        /// ClearRewardItems.
        /// </summary>
        private List<PromoRewardDetailsItem> _rewardItems = new List<PromoRewardDetailsItem>();
        private bool _screenHiding;

        public void Hide()
        {
            // Setting the flag here stops a later expiry or buy click from calling Back while the
            // hide is already under way.
            _screenHiding = true;

            _backButton.GetComponent<TweenAlpha>().PlayReverse();
        }

        protected override void OnActivated(bool instantly)
        {
            base.OnActivated(instantly);

            CreateRewardItems();

            _headerLabel.text = ViewModel.PromoName;

            _buyButton.SetCost(ViewModel.Cost);
            TryEnablePurchaseButton();

            _screenHiding = false;
        }

        protected override void OnDeactivated(bool instantly)
        {
            base.OnDeactivated(instantly);

            ClearRewardItems();
        }

        /// <summary>
        /// A pending purchase on the offer keeps the button deactivated, so the buy action is
        /// unavailable while one is already pending.
        /// </summary>
        private void TryEnablePurchaseButton()
        {
            if (ViewParams.Model.HasPendingPurchase)
            {
                _buyButton.Deactivate();
            }
            else
            {
                _buyButton.Activate();
            }
        }

        private void CreateRewardItems()
        {
            // Clearing first keeps repeated activations from stacking duplicate rows.
            ClearRewardItems();
            for (int i = 0; i < ViewParams.Model.PromoItems.Count; i++)
            {
                var item = ViewParams.Model.PromoItems.Get(i);
                var itemObject = Instantiate(_rewardItemPrefab, _rewardsTable.transform);
                var itemComponent = itemObject.GetComponent<PromoRewardDetailsItem>();
                itemComponent.Setup(item.Item, ViewParams.Model);
                _rewardItems.Add(itemComponent);
            }
            _listHelper.Setup(true);
        }

        private void ClearRewardItems()
        {
            foreach (var widget in _rewardItems)
            {
                Destroy(widget.gameObject);
            }
            _rewardItems.Clear();
        }

        private void OnBuyButtonClicked()
        {
            // The screen is closed before Buy runs, and CloseScreen's flag ignores the close
            // request if hiding has already begun.
            CloseScreen();

            ViewParams.Model.Buy();
        }

        private void CloseScreen()
        {
            if (_screenHiding) { return; }
            _screenHiding = true;
            Back();
        }

        private void Start()
        {
            _buyButton.OnButtonClickAction += OnBuyButtonClicked;
            // The back button calls Back directly, bypassing the _screenHiding guard used by
            // CloseScreen.
            _backButton.onClick.AddIfNotPresent(Back);
        }

        private void Update()
        {
            ViewModel.Update();
            if (ViewModel.Expired)
            {
                CloseScreen();
            }
            _timeLeftLabel.SetValue(ViewModel.TimeLeft, NAnimatedData.TimeFormatLong);
        }
    }
}
