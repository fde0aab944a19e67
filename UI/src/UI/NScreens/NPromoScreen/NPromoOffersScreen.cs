/*
 * Runs the promo offers screen. On activation it resets its hide countdown, plays the fade widget
 * from 1 to 0, creates a fresh model and shows a spinner while the "PromoAtlas" texture loads
 * asynchronously. When the texture arrives it is put on the shared promo atlas material, the
 * backgrounds appear, and one widget is built per offer, sorted by profit. The widget whose promo
 * id matches the parameters is centered once the list helper reports its layout is done. An
 * expiring offer adds an input lock tag and rebuilds the list, disabling tears down the model,
 * widgets and unused resources, and destroying also stops a pending texture wait.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.ErrorHandling;
using Core.Versioning;
using DG.Tweening;
using QUATELOR;
using QUATELOR.Common;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Screens;
using QUATELOR.Widgets.Tables;
using QUATELOR.Widgets.WrapContent;
using SA.Common.Resources;
using SA.Resources;
using SA.Shared.Logic.Modules.UserLogic.Items;
using SA.Shared.Logic.Utilities;
using UI.NScreens.NLocalMapScreen;
using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreen : QUATELORScreen
	{
		[SerializeField] private PromoCustomRecenterWorkround _recenterWorkround;

		[SerializeField] private AlphaAnimationWidget _fadeAnimationWidget;

		[SerializeField] private NTable _offersTable;

		[SerializeField] private ScrollViewHelper _listHelper;

		[SerializeField] private GameObject _offerWidgetPrefab;

		[SerializeField] private Transform _topRecenterBorder;

		[SerializeField] private Transform _bottomRecenterBorder;

		[SerializeField] private ParalaxOffsetHelper[] _paralaxOffsetHelpers;

		[SerializeField] private GameObject _backgroundFx;

		[SerializeField] private GameObject _background;

		[SerializeField] private GameObject _spinner;

		/// <summary>
		/// Added to UICamera.RequiredTags while an expired offer is being refreshed; removal uses
		/// RemoveAll, so every copy added by repeated expiries is cleared.
		/// </summary>
		private const string InputLockTag = "PromoOffersRefreshTag";

		private ResourcesAwaiter.IResourceWaiter _resourceWaiter;

		private NPromoScreenParameters _screenParams;

		/// <summary>
		/// Frame countdown, zero when idle: set to HideScreenAfterFrames when the reward subscreen
		/// opens, and ScreenUpdate sets the panel alpha to 0 when it runs out, so with 3 the panel
		/// hides on the third update (3, 2, 1, 0).
		/// </summary>
		private int _shouldHideScreenAfterFrames;

		private NPromoOffersScreenModel _model;

		/// <summary>
		/// Widget matching the requested PromoId, centered after list layout; it stays null when no
		/// offer matches or the screen was reopened from a subscreen.
		/// </summary>
		private PromoOfferWidget _targetOffer;

		private UIPanel _screenPanel;

		/// <summary>
		/// Widgets owned by this screen; ClearOffers unsubscribes and destroys each of them before
		/// any rebuild.
		/// </summary>
		private List<PromoOfferWidget> _offerWidgets = new List<PromoOfferWidget>();

		/// <summary>
		/// Set in OnDestroy so a texture callback that arrives later does nothing.
		/// </summary>
		private bool _isDestroyed;

		private const int HideScreenAfterFrames = 3;

		private UIPanel ScreenPanel
		{
			get { return _screenPanel ?? (_screenPanel = GetComponent<UIPanel>()); }
		}

		/// <summary>
		/// Returns null while MainApplication.Instance does not exist.
		/// </summary>
		private ResourceStorageCache _resourseStorageCache
		{
			get
			{
				var app = MainApplication.Instance;
				return app == null ? null : app.ResourceStorageCache;
			}
		}

		private ResourceStorage _resourceStorage
		{
			get { return ResourceStorage.Instance; }
		}

		public override ScreenType ScreenType
		{
			get { return ScreenType.PromoAction; }
		}

		protected override void ActivateContents(AbstractScreenParameters parameters)
		{
			// A previous visit may have left the panel at alpha 0 through ScreenUpdate, so both
			// the countdown and the alpha are reset here.
			_shouldHideScreenAfterFrames = 0;
			ScreenPanel.alpha = 1;
			base.ActivateContents(parameters);
			// The cast throws if the screen is opened with any other parameter type.
			_screenParams = (NPromoScreenParameters) parameters;

			_fadeAnimationWidget.Setup(0.3f, _fadeAnimationWidget.ValueAnimationEase);
			_fadeAnimationWidget.SetTo(1);
			_fadeAnimationWidget.AnimateTo(0);

			// A new model on each activation; OnDisable sets it to null, and its Init runs later
			// inside Setup.
			_model = new NPromoOffersScreenModel();

			LoadAtlas();
		}

		private void LoadAtlas()
		{
			// Backgrounds stay hidden and the spinner is shown until OnTexturesLoadedhandler runs.
			_backgroundFx.SetActive(false);
			_background.SetActive(false);
			_spinner.SetActive(true);

			// The waiter is kept so OnDestroy can stop it if the screen goes away first.
			_resourceWaiter = ResourcesAwaiter.Instance.GetResource<Texture>("PromoAtlas", OnTexturesLoadedhandler, gameObject);
		}

		private IEnumerator WaitResourceStorageAndShowOffer()
		{
			while (!ResourceStorage.IsInitialized || _resourseStorageCache == null)
			{
				yield return null;
			}

			LoadAtlas();
		}

		private void OnTexturesLoadedhandler(IResource<Texture> resource)
		{
			if (_isDestroyed)
				return;
			
			// A missing resource or asset returns early, leaving the spinner visible and no
			// widgets built.
			if (resource == null || resource.Asset == null)
				return;

			// OnDestroy clears this texture again when battery saving is on.
			_resourseStorageCache.PromoAtalsMaterial.mainTexture = resource.Asset;


			ShowParallaxBackground();
		}

		#region Offers setup

		private void ShowParallaxBackground()
		{
			_background.SetActive(true);
			_backgroundFx.SetActive(true);
			_spinner.SetActive(false);
			// OfferRefreshPreparationsCompleted runs Setup again and also resets the fade,
			// parallax and recenter state, so the first load goes through the same steps as an
			// expiry refresh.
			Setup(_model);
			OfferRefreshPreparationsCompleted();
		}

		private void Setup(NPromoOffersScreenModel model)
		{
			// The first Init builds offer models from the user's actualized promos; later calls
			// reconcile the existing list, and every call subscribes each offer to purchase status
			// changes.
			_model.Init();

			CreateOfferWidgets();

			// Analytics gets the first unused offer, or the last offer when all are used.
			var offerModel = model.GetActualOffer();

			if (offerModel != null)
			{
				MainApplication.Instance.Analytics.LogPromoScreen(offerModel.UserPromo.PromoItemId);
			}
		}

		private void OfferTimeExpired()
		{
			UICamera.RequiredTags.Add(InputLockTag);
			// OfferRefreshPreparationsCompleted is registered as the fade widget's action before
			// it animates toward 1.
			_fadeAnimationWidget.SetActions(OfferRefreshPreparationsCompleted);
			_fadeAnimationWidget.AnimateTo(1, 0);
		}

		private void OfferRefreshPreparationsCompleted()
		{
			_fadeAnimationWidget.SetActions();
			_fadeAnimationWidget.AnimateTo(0, 0);

			Setup(_model);

			foreach (var paralaxOffsetHelper in _paralaxOffsetHelpers)
			{
				paralaxOffsetHelper.Reset();
			}

			_recenterWorkround.Reset();

			// Rebuild is done, so the lock tag added in OfferTimeExpired is removed.
			UICamera.RequiredTags.RemoveAll(q => q == InputLockTag);
		}

		#endregion

		protected override void ScreenUpdate()
		{
			base.ScreenUpdate();

			// Only counts down after HandleShowOffer has started it; zero means there is nothing
			// to do.
			if (_shouldHideScreenAfterFrames > 0)
			{
				_shouldHideScreenAfterFrames--;
				if (_shouldHideScreenAfterFrames == 0)
				{
					ScreenPanel.alpha = 0;
				}
			}
		}

		private void CreateOfferWidgets()
		{
			ClearOffers();

			var offerModels = _model.GetActualOffers();

			// Sorts by Profit, highest first: for profits 20 and 50, comparing a=20 with b=50
			// gives 30, which is positive, so 50 comes first. The difference is cast to int.
			offerModels.Sort((a, b) => { return (int) (b.UserPromo.Profit - a.UserPromo.Profit); });

			foreach (var offerModel in offerModels)
			{
				var offerGo = Instantiate(_offerWidgetPrefab, _offersTable.transform);
				var offerWidget = offerGo.GetComponent<PromoOfferWidget>();

				offerWidget.OnShowOffer.Subscribe(HandleShowOffer);
				offerWidget.Setup(offerModel, _topRecenterBorder, _bottomRecenterBorder);
				offerWidget.BuyButtonClicked += OnBuyButtonClick;
				offerWidget.OnOfferTimeExpired += OfferTimeExpired;
				offerWidget.CenterButtonClicked += CenterOnOffer;

				_offerWidgets.Add(offerWidget);

				// If several offers share the id, the last one wins; when returning from a
				// subscreen no target is chosen, so there is no recentering.
				if (offerModel.UserPromo.PromoItemId == _screenParams.PromoId &&
				    _screenParams.ShowType != ShowType.BackFromSubscreen)
				{
					_targetOffer = offerWidget;
				}
			}
			
			_listHelper.Setup(true);
			// The handler removes itself, so each rebuild subscribes once and receives at most one
			// completion.
			_listHelper.SetupCompleted += OnListSetupCompleted;
		}

		private void ClearOffers()
		{
			foreach (var offerWidget in _offerWidgets)
			{
				offerWidget.Deactivate();
				offerWidget.OnShowOffer.Del(HandleShowOffer);
				offerWidget.BuyButtonClicked -= OnBuyButtonClick;
				offerWidget.OnOfferTimeExpired -= OfferTimeExpired;
				offerWidget.CenterButtonClicked -= CenterOnOffer;
				Destroy(offerWidget.gameObject);
			}

			_offerWidgets.Clear();
			_targetOffer = null;
		}
		
		private void OnListSetupCompleted()
		{
			_listHelper.SetupCompleted -= OnListSetupCompleted;
			
			// No centering when the target is already the first widget in the list.
			if (_offerWidgets.Count > 0 && _offerWidgets[0] == _targetOffer)
				return;
			
			if (_targetOffer != null)
				_listHelper.CenterOnWidget(_targetOffer.GetComponent<UIWidget>(), true);
		}

		private void CenterOnOffer(PromoOfferWidget offerWidget)
		{
			_listHelper.CenterOnWidget(offerWidget.GetComponent<UIWidget>(), false);
		}

		private void OnBuyButtonClick(NPromoOffersScreenOfferModel offerModel)
		{
			offerModel.Buy();
		}

		private void HandleShowOffer(PromoOfferWidget offerWidget)
		{
			QUATELORSystem.Instance.ShowScreen(ScreenType.PromoReward,
				new PromoRewardSubScreenParameters(offerWidget.OfferModel));

			// The reward subscreen opens first, and this panel goes transparent a few frames
			// later.
			_shouldHideScreenAfterFrames = HideScreenAfterFrames;
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			Init();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			if (_model != null)
				_model.Uninit();

			// Clears the lock even if the screen is disabled in the middle of an expiry refresh.
			UICamera.RequiredTags.RemoveAll(q => q == InputLockTag);

			ClearOffers();

			var resourceStorage = ResourceStorage.Instance;

			// Runs after ClearOffers has destroyed the widgets.
			if (resourceStorage != null)
				resourceStorage.UnloadUnused();
			
			_model = null;
		}

		protected void OnDestroy()
		{
			_isDestroyed = true;
			if (_resourceWaiter != null)
				_resourceWaiter.Stop();
			_resourceWaiter = null;

			// With battery saving on, the atlas bundle is disposed and the shared material loses
			// its texture; the next LoadAtlas fetches it again.
			if (MainApplication.Instance.Preferences.BatterySaving)
			{
				var resourceStorage = _resourceStorage;
				if (resourceStorage != null)
					resourceStorage.DisposeBundle("PromoAtlas");
				
				_resourseStorageCache.PromoAtalsMaterial.mainTexture = null;
			}
			
			// Runs the disable teardown from OnDestroy as well, so model, lock tag, widgets and
			// unused resources are released here too.
			OnDisable();

			base.OnDestroy();
		}
	}
}
