/*
 * Shows one promo offer item as an icon tile with its count and description. For premium currency
 * it instead shows a single localized line with the offer's credit counts and adds a highlight.
 */
using QUATELOR.Localization;
using SA.Shared.Logic.Modules.UserLogic.Items;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.NPromoScreen;
using UnityEngine;

namespace UI.NScreens
{
	public class PromoRewardDetailsItem : MonoBehaviour
	{
		private const string PremiumCountFormatString = "{0}+{1}";
		private const string PremiumLocaleKey = "item_name_premium";
		private const string PremiumFormatKey = "{quantity}";

		[SerializeField] private ItemIconWidget _rewardItem;
		[SerializeField] private UILabel _labelCount;
		[SerializeField] private UILabel _labelDescription;
		[SerializeField] private UILabel _labelPremiumCurrency;
		[SerializeField] private Transform _highlightContainer;
		[SerializeField] private GameObject _highlightPrefab;

		/// <summary>
		/// The item is wrapped as a reward info for the icon widget; count and description text are
		/// filled in either way, but those labels are shown only for non-premium items.
		/// </summary>
		public void Setup(Item item, NPromoOffersScreenOfferModel offerModel)
		{
			var rewardInfo = new LeagueItemRewardInfo(item);
			_rewardItem.Setup(rewardInfo);
			_labelCount.text = item.Count.ToString();
			_labelDescription.text = rewardInfo.Description;

			_labelCount.gameObject.SetActive(!rewardInfo.IsPremiumCurrency);
			_labelDescription.gameObject.SetActive(!rewardInfo.IsPremiumCurrency);
			_labelPremiumCurrency.gameObject.SetActive(rewardInfo.IsPremiumCurrency);

			if (rewardInfo.IsPremiumCurrency)
				SetupPremiumCurrency(offerModel);
		}

		private void SetupPremiumCurrency(NPromoOffersScreenOfferModel offerModel)
		{
			var credits = offerModel.UserPromo.Credits;
			var bonusCredits = offerModel.UserPromo.BonusCredits;
			// Example: 500 credits and 100 bonus give "500+100", which replaces "{quantity}" in
			// the localized name before upper-casing.
			var countText = string.Format(PremiumCountFormatString, credits, bonusCredits);
			_labelPremiumCurrency.text = NLocaleSystem.GetString(PremiumLocaleKey).Replace(PremiumFormatKey, countText).ToUpperInvariant();
			// Each premium Setup instantiates one more highlight under the container.
			Instantiate(_highlightPrefab, _highlightContainer);
		}
	}
}
