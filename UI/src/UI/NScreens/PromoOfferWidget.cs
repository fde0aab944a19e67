/*
 * Promo offer card in an MVVM view. Setup stores the recenter borders and then activates the view
 * with an offer model, deactivating it first if it is already active. Activation fills the credit,
 * profit and cost labels, instantiates the banner and reward icons, and subscribes to model
 * changes so the buy button follows pending-purchase state. Each frame the card toggles the
 * recenter collider by its position against the two borders and, about once a second, refreshes
 * the countdown until the offer expires. Clicks are re-exposed as events and reported to
 * statistics, and fading is delegated to the visual controller.
 */
using System;
using System.Collections.Generic;
using Client;
using Core.Statistics;
using Core.Utilities.Extensions;
using Core.Utilities.GameObject;
using DG.Tweening;
using Game.LocalMode.Helpers;
using QUATELOR.Common.BaseMVVM;
using UI.NScreens;
using UI.NScreens.NPromoScreen;
using UI.NScreens.ShipyardScreen.States;
using UI.NWidgets.V2;
using QUATELOR.Screens;
using QUATELOR.Widgets.Buttons;
using SA.ExtensionMethods;

using UnityEngine;

namespace UI.NScreens
{
	public class PromoOfferWidget : ViewBase<PromoOfferWidgetViewModel, ViewParams<NPromoOffersScreenOfferModel>>
	{
		public const string PathToBannerFolder = "DynamicContent/Promo/Banners/";

		public const string DefaultBannerPrefabName = "BannerDefault";

		public EventTrigger<PromoOfferWidget> OnShowOffer = new EventTrigger<PromoOfferWidget>();

		/// <summary>
		/// Events start with empty handlers so they can be invoked with no subscribers and no null
		/// check.
		/// </summary>
		public event Action<NPromoOffersScreenOfferModel> BuyButtonClicked = (NPromoOffersScreenOfferModel m) => { };

		public event Action OnOfferTimeExpired = (() => { });

		public event Action<PromoOfferWidget> CenterButtonClicked = (PromoOfferWidget w) => { };

		[SerializeField]
		private UILabel _timeLeftLabel;

		[SerializeField]
		private UILabel _mainCreditsAmountLabel;

		[SerializeField]
		private UILabel _bonusCreditsAmountLabel;

		[SerializeField]
		private UILabel _profitPercentLabel;

		[SerializeField]
		private UILabel _moreItemsCountLabel;

		[SerializeField]
		private UIButton _showDetailsButton;

		[SerializeField]
		private UIEventTrigger _recenterButton;

		[SerializeField]
		private WidgetButtonPromoPurchase _buyButton;

		[SerializeField]
		private GameObject _bannerParentContainer;

		[SerializeField]
		private GameObject _moreItemsButtonContent;

		[SerializeField]
		private GameObject _detailsButtonContent;

		[SerializeField]
		private UITable _rewardsTable;

		[SerializeField]
		private GameObject _rewardItemPrefab;

		[SerializeField]
		private PromoOfferWidgetVisualController _visualController;

		private string _bannerPath = string.Empty;

		/// <summary>
		/// Set once expiry has been reported, which freezes the countdown so OnOfferTimeExpired
		/// fires only once per activation.
		/// </summary>
		private bool _isOfferChanging;

		/// <summary>
		/// Seconds accumulated since the last countdown refresh; starting at 1 makes the first
		/// Update refresh at once.
		/// </summary>
		private float _time = 1f;

		private Transform _topRecenterBorder;

		private Transform _bottomRecenterBorder;

		private List<ItemIconWidget> _itemIcons = new List<ItemIconWidget>();

		private UIWidget _widget;

		private Collider _recenterButtonCollider;

		public NPromoOffersScreenOfferModel OfferModel
		{
			get { return ViewModel.Model; }
		}

		public void Setup(NPromoOffersScreenOfferModel model, Transform topBorder, Transform bottomBorder)
		{
			// Borders are stored first because Update reads them every frame.
			_topRecenterBorder = topBorder;
			_bottomRecenterBorder = bottomBorder;

			if (!IsInitialized) {
				Initialize();
			}

			// Deactivating first runs OnDeactivated, which unsubscribes from the old model and
			// destroys its reward icons before the new model is bound.
			if (IsActive) {
				Deactivate(false);
			}

			Activate(new ViewParams<NPromoOffersScreenOfferModel>(model), false);
		}

		protected override void OnActivated(bool instantly)
		{
			base.OnActivated(instantly);

			ViewModel.Model.OnModelChanged.Subscribe(OnWidgetModelChanged);

			_isOfferChanging = false;

			_mainCreditsAmountLabel.text = ViewModel.MainCredits.ToString();
			_bonusCreditsAmountLabel.text = "+" + ViewModel.BonusCredits;
			_profitPercentLabel.text = ViewModel.Profit + "%";
			_timeLeftLabel.text = string.Empty;

			_detailsButtonContent.SetActive(!ViewModel.ShowMoreItems);
			_moreItemsButtonContent.SetActive(ViewModel.ShowMoreItems);

			if (ViewModel.ShowMoreItems) {
				_moreItemsCountLabel.text = ViewModel.MoreItemsCount.ToString();
			}

			_buyButton.SetCost(ViewModel.Cost);

			// find banner asset and instantiate it as a child of _bannerParentContainer.
			GameObjectUtilities.InstantiatePrefab(PathToBannerFolder, ViewModel.BannerPath, DefaultBannerPrefabName, ref _bannerPath, _bannerParentContainer);

			CreateRewardItems();
			// Applied once by hand so the buy button matches the current purchase state before any
			// change event.
			OnWidgetModelChanged();
		}

		protected override void OnDeactivated(bool instantly)
		{
			base.OnDeactivated(instantly);

			ViewModel.Model.OnModelChanged.Del(OnWidgetModelChanged);

			ClearRewardItems();
		}

		public bool ToggleVisible(bool immediately = false)
		{
			return _visualController.ToggleVisible(immediately);
		}

		public void SetVisible(bool visible, bool immediately = false)
		{
			_visualController.SetVisible(visible, immediately);
		}

		private void OnWidgetModelChanged()
		{
			if (ViewModel.Model.HasPendingPurchase) {
				_buyButton.Deactivate();
			}
			else {
				_buyButton.Activate();
			}
		}

		private void CreateRewardItems()
		{
			// Clearing first keeps repeated activations from stacking icons.
			ClearRewardItems();

			// Shows at most the view model's preview count of icons. The row count is that count
			// divided by the table's columns and rounded up, so 7 icons in 5 columns gives 2 rows.
			// The controller clamps this to 1 or 2.
			for (int i = 0; i < ViewModel.PreviewItemsCount; i++) {
				NPromoOffersScreenOfferItemModel itemModel = ViewModel.GetItem(i);
				var itemInfo = new LeagueRewardSubScreen.Model.LeagueItemRewardInfo(itemModel.Item);
				GameObject icon = Instantiate(_rewardItemPrefab, _rewardsTable.transform);

				ItemIconWidget itemIcon = icon.GetComponent<ItemIconWidget>();
				itemIcon.Setup(itemInfo, false, false);

				_itemIcons.Add(itemIcon);
			}

			// setting amount of rows according to items count
			_visualController.SetRowCount(Mathf.CeilToInt((float)ViewModel.PreviewItemsCount / (float)_rewardsTable.columns));
		}

		private void ClearRewardItems()
		{
			foreach (ItemIconWidget i in _itemIcons) {
				Destroy(i.gameObject);
			}

			_itemIcons.Clear();
		}

		private void OnBuyClicked()
		{
			BuyButtonClicked(ViewModel.Model);

			StatisticsHelper.SendOfferBuyClick(OfferModel != null ? OfferModel.UserPromo : null);
		}

		private void ShowOfferDetails()
		{
			OnShowOffer.Publish(this);

			StatisticsHelper.SendOfferDescriptionClick(OfferModel != null ? OfferModel.UserPromo : null);
		}

		private void OnRecenterButtonClicked()
		{
			CenterButtonClicked(this);
		}

		private void UpdateRecenterButton()
		{
			// Both are fetched together if either is missing, then reused.
			if (_widget == null || _recenterButtonCollider == null) {
				_widget = GetComponent<UIWidget>();
				_recenterButtonCollider = _recenterButton.GetComponent<Collider>();
			}

			// Treats the pivot as the top edge and the point one widget height below it as the
			// bottom edge.
			var bottomPosition = transform.TransformPoint(Vector3.down * _widget.height);

			var topLocalPosition = _topRecenterBorder.InverseTransformPoint(bottomPosition);
			var bottomLocalPosition = _bottomRecenterBorder.InverseTransformPoint(transform.position);

			var topOverstay = topLocalPosition.y > 0.0f;
			var bottomOverstay = bottomLocalPosition.y < 0.0f;

			// The recenter collider is enabled only while the card's bottom edge is above the top
			// border or its top edge is below the bottom border.
			_recenterButtonCollider.enabled = topOverstay || bottomOverstay;
		}

		/// <summary>
		/// Routes a click on the card itself to the details path.
		/// </summary>
		private void OnClick()
		{
			ShowOfferDetails();
		}

		private void Start()
		{
			_buyButton.OnButtonClickAction += OnBuyClicked;
			_showDetailsButton.onClick.AddIfNotPresent(ShowOfferDetails);
			_recenterButton.onClick.AddIfNotPresent(OnRecenterButtonClicked);
		}

		private void Update()
		{
			UpdateRecenterButton();

			if (_isOfferChanging) {
				return;
			}

			// The countdown refreshes in whole-second steps. Subtracting 1 rather than resetting
			// keeps the fractional remainder, so 1.02 becomes 0.02.
			_time += Time.deltaTime;

			if (_time < 1.0f) {
				return;
			}

			_time--;

			var maxTime = 0.0f;
			// LastShownDate is taken as DateTime ticks. For example, a 3600 s offer shown 90 s ago
			// gives a diff of 3510 s; a negative diff shows 0 and triggers expiry.
			var diff = (new DateTime(ViewModel.LastShownDate).AddSeconds(ViewModel.Duration) - DateTime.UtcNow).TotalSeconds;

			_timeLeftLabel.SetValue(diff > 0 ? (uint)diff : 0, QUATELOR.Widgets.NAnimatedData.TimeProcessFormatLong);

			if (diff < maxTime) {
				_isOfferChanging = true;
				OnOfferTimeExpired();
			}
		}
	}
}
