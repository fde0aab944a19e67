/*
 * Widget for a single offer. Setup fills the credit, bonus and profit labels, creates character
 * and banner prefabs from the dynamic content folders, and fills as many preview slots as there
 * are non-premium items. SetVisible fades an AnimatedAlpha with a tween or sets it at once. Update
 * refreshes the countdown about once a second from the promo's last shown date plus its duration.
 * When the offer is more than five seconds past its end, it raises OnOfferTimeExpired a single
 * time until Setup runs again.
 */
using System;
using Core.Utilities.GameObject;
using DG.Tweening;
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Widgets;
using SA.ExtensionMethods;
using SA.Shared.Logic.Utilities;
using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenOffer : MonoBehaviour
	{
		[SerializeField] private AnimatedAlpha _animatedAlpha;

		[SerializeField] private GameObject _characterParentContainer;

		[SerializeField] private GameObject _bannerParentContainer;

		[SerializeField] private UILabel _timeLeftLabel;

		[SerializeField] private UILabel _mainCreditsAmountLabel;

		[SerializeField] private UILabel _bonusCreditsAmountLabel;
		
        [SerializeField] private UILabel _profitPercentLabel;

		[SerializeField] private UIGrid _itemsGrid;

		[SerializeField] private CommonItemWidget[] _itemsForPreview;

		public const string PathToBannerFolder = "DynamicContent/Promo/Banners/";

		public const string DefaultBannerPrefabName = "BannerDefault";

		private const string _pathToCharacterFolder = "DynamicContent/Promo/Characters/";

		private const string _defaultCharacterPrefabName = "CharacterDefault";

		private NPromoOffersScreenOfferModel _model;

		/// <summary>
		/// Passed by ref to the prefab helper, which can store the path it used for each container.
		/// </summary>
		private string _characterPath = string.Empty;
		private string _bannerPath = string.Empty;

		private Tween _animationTween;

		private bool _isVisible = true;

		[HideInInspector] public float AnimationTime = 0.5f;

		/// <summary>
		/// Starts at 1 so the first Update refreshes the label at once instead of a second later.
		/// </summary>
		private float _time = 1;

		/// <summary>
		/// Set when expiry is raised; it stops Update so the event fires once, and Setup clears it.
		/// </summary>
		private bool _isOfferChanging;

		public event Action OnOfferTimeExpired;

		public void Setup(NPromoOffersScreenOfferModel model)
		{
			_isOfferChanging = false;
			_model = model;

			_mainCreditsAmountLabel.text = _model.UserPromo.Credits.ToString();
			_bonusCreditsAmountLabel.text = "+" + _model.UserPromo.BonusCredits;
			_profitPercentLabel.text = _model.UserPromo.Profit + "%";

			GameObjectUtilities.InstantiatePrefab(_pathToCharacterFolder, model.UserPromo.CharacterPicturePath,
				_defaultCharacterPrefabName, ref _characterPath, _characterParentContainer);

			GameObjectUtilities.InstantiatePrefab(PathToBannerFolder, model.UserPromo.BannerPath,
				DefaultBannerPrefabName, ref _bannerPath, _bannerParentContainer);

			int itemsCountWithoutPremiumItem = model.PromoItemsWithoutCredits.Count;
			// Slots beyond the item count are hidden, and items beyond the slot count are not
			// previewed; with 4 slots and 2 items, slots 0 and 1 are set up and slots 2 and 3 are
			// hidden.
			for (int i = 0, n = _itemsForPreview.Length; i < n; i++)
			{
				var shouldShowThisWidget = i < itemsCountWithoutPremiumItem;
				_itemsForPreview[i].gameObject.SetActive(shouldShowThisWidget);

				if (shouldShowThisWidget)
				{
					_itemsForPreview[i].Setup(model.PromoItemsWithoutCredits.Get(i));
				}
			}

			_itemsGrid.enabled = true;

			// Left empty until the first Update tick writes the countdown.
			_timeLeftLabel.text = string.Empty;
		}

		public bool ToggleVisible(bool immediately = false)
		{
			SetVisible(!_isVisible, immediately);

			// Returns the state after the toggle.
			return _isVisible;
		}

		public void SetVisible(bool visible, bool immediately = false)
		{
			if (_isVisible == visible && !immediately)
			{
				return;
			}

			_isVisible = visible;

			if (_animationTween != null)
			{
				_animationTween.Kill();
			}

			float targetAlpha = visible ? 1 : 0;

			if (immediately)
			{
				_animatedAlpha.Alpha = targetAlpha;
				return;
			}

			_animationTween = DOTween.To(() => _animatedAlpha.Alpha, (float value) =>
				{
					_animatedAlpha.Alpha = value;
				}, targetAlpha, AnimationTime)
				.SetEase(Ease.OutSine);
		}

		private void Update()
		{
			if (_isOfferChanging)
			{
				return;
			}

			// Accumulates frame time and ticks once it reaches 1 s; subtracting 1 keeps the
			// remainder, so 0.98 + 0.05 = 1.03 ticks and leaves 0.03.
			_time += Time.deltaTime;

			if (_time < 1)
			{
				return;
			}

			_time--;

			const double negativeErrorTime = -5;

			// new DateTime(long) reads LastShownDate as ticks; the end time is compared against
			// UtcNow.
			var timeLeft = new DateTime(_model.UserPromo.LastShownDate)
				.AddSeconds(_model.UserPromo.PromoDurationS)
				.Subtract(DateTime.UtcNow)
				.TotalSeconds;

			// A 5 second grace period: at -4 s the label only shows 0, and at -6 s expiry is
			// raised.
			if (timeLeft < negativeErrorTime)
			{
				_isOfferChanging = true;
				timeLeft = 0;
				OnOfferTimeExpired.NullCheckInvoke();
			}

			// Negative time is clamped to 0 before the uint cast.
			_timeLeftLabel.SetValue(timeLeft > 0 ? (uint) timeLeft : 0, QUATELOR.Widgets.NAnimatedData.TimeFormatLong);
		}
	}
}
