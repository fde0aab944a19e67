/*
 * Renders one reward as an icon tile with labels, colours and an info button. Setup stores the
 * reward and runs icon, label and colour setup in that order. The icon is first requested as a
 * sprite asset by lowercased name, with a spinner shown until the load handler either shows the
 * loaded texture or falls back to the atlas sprite. The info button opens a unit info screen, a
 * chest reward screen or a tooltip, depending on the reward kind. Reset and OnDestroy clear or
 * stop a pending load.
 */
using Assets.Scripts.UI.Helpers;
using Client.Helpers;
using Core.Utilities.Extensions;
using Core.Utilities.GameObject;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Screens;
using SA.Common.Resources;
using SA.ExtensionMethods;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Planet;
using UI.Helpers;
using UI.NScreens.LeagueRewardSubScreen;
using UI.NScreens.LeagueRewardSubScreen.Model;
using UI.NScreens.ShipyardScreen.Tooltips;
using UI.NSubScreens;
using UnityEngine;

namespace UI.NScreens
{
	public class ItemIconWidget : MonoBehaviour
	{
		/// <summary>
		/// The last reward passed to Setup; null until Setup receives a non-null reward.
		/// </summary>
		public LeagueRewardInfo ItemInfo
		{
			get { return _rewardInfo; }
		}

		[SerializeField] private GameObject _tooltipTarget;
		[SerializeField] private GameObject _tooltipContentPrefab;

		[SerializeField] private UILabel _topLabel;
		[SerializeField] private UILabel _bottomLabel;

		[SerializeField] private UISprite _itemSprite;
		[SerializeField] private UISprite _backgroundSprite;
		[SerializeField] private UISprite _frameSprite;
		[SerializeField] private GameObject _profileSprite;
		[SerializeField] private GameObject _infoSprite;
		[SerializeField] private UIWidget _widget;

		[SerializeField] private UITexture _itemTexture;
		[SerializeField] private GameObject _loadingSpinner;
		[SerializeField] private UIEventTrigger _infoButton;

		/// <summary>
		/// Subtracted from the widget width to size the fallback atlas sprite.
		/// </summary>
		[SerializeField] private int _iconPadding;

		[SerializeField] private bool _showInfoSprite;
		[SerializeField] private bool _showCurrencyCount = true;

		[SerializeField] private bool _hideTopLabel;

		[SerializeField] private Shader _shaderDefault;
		[SerializeField] private Shader _shaderMonochrome;

		private ResourcesAwaiter.IResourceWaiter _resourceWaiter;
		private LeagueRewardInfo _rewardInfo;
		/// <summary>
		/// Kept from Setup so the asynchronous load handler knows whether to size the texture to
		/// the asset.
		/// </summary>
		private bool _needResetDimension;
		/// <summary>
		/// Name of the icon most recently requested; the texture from a load under any other name
		/// is not applied.
		/// </summary>
		private string _lastIconName;
		private bool _isDestroyed;

		/// <summary>
		/// A null reward returns early and leaves the previous display as it was.
		/// </summary>
		public void Setup(LeagueRewardInfo rewardInfo, bool resetDimension = false, bool setMonochromeShader = false)
		{
			if (rewardInfo == null)
				return;

			_needResetDimension = resetDimension;
			_rewardInfo = rewardInfo;

			// The flag selects exactly one branch: the monochrome one applies a fixed tint, and
			// the default one resets the tint to white. If the chosen shader or the texture is
			// unassigned, the texture keeps its previous shader and colour.
			if (!setMonochromeShader)
				if (_shaderDefault != null && _itemTexture != null)
				{
					_itemTexture.color = new Color(1f, 1f, 1f);
					_itemTexture.shader = _shaderDefault;
				}
			if (setMonochromeShader)
				if (_shaderMonochrome != null && _itemTexture != null)
				{
					_itemTexture.color = new Color(0.152f, 0.231f, 0.372f);
					_itemTexture.shader = _shaderMonochrome;
				}

			SetupIcons();
			SetupLabels();
			SetupColors();
		}

		public void HideLabels()
		{
			_topLabel.gameObject.SetActive(false);
			_bottomLabel.gameObject.SetActive(false);
		}

		/// <summary>
		/// Clearing _lastIconName means a load still in flight no longer matches, so its texture is
		/// not applied.
		/// </summary>
		public void Reset()
		{
			if (_loadingSpinner != null)
				_loadingSpinner.SetActive(true);
			_lastIconName = string.Empty;

			if (_itemTexture == null) return;

			_itemTexture.mainTexture = null;
			_itemTexture.gameObject.SetActive(false);
		}

		private void SetupIcons()
		{
			_itemSprite.gameObject.SetActive(false);
			_backgroundSprite.gameObject.SetActive(false);
			_itemTexture.gameObject.SetActive(false);

			_loadingSpinner.SetActive(true);

			// Without an icon name, or after destruction, the spinner stays on and no icon is
			// shown.
			if (string.IsNullOrEmpty(_rewardInfo?.IconSpriteName) || _isDestroyed) return;

			_lastIconName = _rewardInfo.IconSpriteName.ToLower();
			_itemTexture.gameObject.SetActive(false);
			// The stored name is lowercased and the load handler compares it with the resource's
			// reported name, so a result counts only when the names match exactly.
			_resourceWaiter = ResourcesAwaiter.Instance.GetResource<Sprite>(_lastIconName, OnTextureLoadedHandler, gameObject);
		}

		private void OnTextureLoadedHandler(IResource<Sprite> resource)
		{
			// A failed load falls back to the atlas sprite; this branch runs before the name
			// check.
			if (resource.Asset == null)
			{
				TryShowIcons();
				return;
			}
			// Drops results for an icon that a later Setup or Reset has replaced.
			if (_lastIconName != resource.ResourceName) return;
			_loadingSpinner.SetActive(false);

			_itemTexture.mainTexture = resource.Asset.texture;
			// The texture takes the sprite texture's pixel size only when Setup asked for it;
			// otherwise it keeps its layout size.
			if (_needResetDimension)
				_itemTexture.SetDimensions(resource.Asset.texture.width, resource.Asset.texture.height);
			_itemTexture.gameObject.SetActive(true);

			_backgroundSprite.gameObject.SetActive(false);
			_itemSprite.gameObject.SetActive(false);
		}

		/// <summary>
		/// Only ever called with show true, so the texture is hidden and the atlas sprite and its
		/// background are shown.
		/// </summary>
		private void TryShowIcons(bool show = true)
		{
			if (_itemTexture != null) _itemTexture.gameObject.SetActive(!show);
			_loadingSpinner.SetActive(false);
			_profileSprite.SetActive(_rewardInfo.IsLevel);
			_itemSprite.atlas = _rewardInfo.IconAtlas;
			// The info marker appears only for the two kinds that ShowItemInfo opens a dedicated
			// screen for.
			_infoSprite.SetActive(_showInfoSprite && (_rewardInfo.IsUnit || _rewardInfo.IsChest));

			var size = _widget.width - _iconPadding;
			// Example: a 100-wide widget with padding 20 gives 80; a 10-wide widget gives a
			// negative size, so the sprite's larger current side is used instead.
			var iconPaddedSize = size < 0 ? Mathf.Max(_itemSprite.width, _itemSprite.height) : size;

			_itemSprite.SetSpriteResizeToMaxSizeAndSnapByAspect(_rewardInfo.IconSpriteName, iconPaddedSize);

			_itemSprite.gameObject.SetActive(show);
			_backgroundSprite.gameObject.SetActive(show);
		}

		private void SetupLabels()
		{
			// Premium currency always hides the top label, but hides the bottom label only when
			// _showCurrencyCount is false. Text is assigned only to labels left active.
			var topLabelIsActive = !(string.IsNullOrEmpty(_rewardInfo.TopString) || _rewardInfo.IsPremiumCurrency || _hideTopLabel);
			var bottomLabelIsActive = !((string.IsNullOrEmpty(_rewardInfo.BottomString)) || (_rewardInfo.IsPremiumCurrency && !_showCurrencyCount));
			_topLabel.gameObject.SetActive(topLabelIsActive);
			_bottomLabel.gameObject.SetActive(bottomLabelIsActive);

			if (topLabelIsActive) _topLabel.text = _rewardInfo.TopString;
			if (bottomLabelIsActive) _bottomLabel.text = _rewardInfo.BottomString;
		}

		/// <summary>
		/// The premium style wins over the unit style; every other reward is styled by its grade.
		/// </summary>
		private void SetupColors()
		{
			if (_rewardInfo.IsPremiumCurrency)
			{
				_backgroundSprite.spriteName = "common_panel_item_gold_bg";
				_frameSprite.color = NColoursHelper.PremiumFrameColor;
				_bottomLabel.gradientBottom = NColoursHelper.PremiumFontColor;
				_bottomLabel.effectColor = NColoursHelper.PremiumFontOutlineColor;
			}
			else if (_rewardInfo.IsUnit)
			{
				_backgroundSprite.spriteName = "common_panel_item_ship_blue_bg";
				_frameSprite.color = NColoursHelper.UnitFrameColor;
				_bottomLabel.gradientBottom = NColoursHelper.UnitFontColor;
				_bottomLabel.effectColor = NColoursHelper.UnitFontOutlineColor;
			}
			else
			{
				_backgroundSprite.spriteName = CommonUIHelpers.GetItemGradeBackground(_rewardInfo.ItemGrade, false);
				// ItemGrade is used as a key into the colour tables, so each grade that occurs
				// needs an entry in all three.
				_frameSprite.color = NColoursHelper.ItemFrameColors[_rewardInfo.ItemGrade];
				_bottomLabel.gradientBottom = NColoursHelper.ItemFontColors[_rewardInfo.ItemGrade];
				_bottomLabel.effectColor = NColoursHelper.ItemFontOutlineColors[_rewardInfo.ItemGrade];
			}
		}

		private void ShowItemInfo()
		{
			if (_rewardInfo == null) return;

			if (_rewardInfo.IsUnit)
			{
				QUATELOR.QUATELORSystem.Instance.ShowScreen(ScreenType.UnitInfo,
					new UI.NSubScreens.NUnitInfoSubScreen.SSParamsUnitInfo(GameParams.Instance.GetUnitParams(_rewardInfo.ItemId)));
			} else if (_rewardInfo.IsChest)
			{
				// The explicit cast assumes a chest reward's item info implements
				// ICustomChestItemInfo; an object of another type makes it throw.
				var itemInfo = (ICustomChestItemInfo) _rewardInfo.GetItemInfoIfPossible();
				var item = itemInfo.ConvertToChestItem();
				QUATELOR.QUATELORSystem.Instance.ShowScreen(ScreenType.LeagueReward,
					new LeagueRewardSubScreenParameters(item));
			}
			else
			{
				ShowTooltip();
			}
		}

		private void ShowTooltip()
		{
			// A new tooltip content object is instantiated on every click and shown above
			// _tooltipTarget.
			var tooltipContent = GameObjectUtilities.Instantiate(_tooltipContentPrefab).GetComponent<LeagueRewardTooltip>();
			tooltipContent.Setup(_rewardInfo);
			StandaloneWidgetHelper.ShowTooltip(tooltipContent.gameObject, _tooltipTarget, TooltipContainer.TooltipPosition.Top, false);
		}

		#region Unity methods

		private void Start()
		{
			// AddIfNotPresent keeps the click handler from being added twice.
			_infoButton.onClick.AddIfNotPresent(ShowItemInfo);
		}

		private void OnDestroy()
		{
			// Stops any pending icon load started for this widget.
			if (_resourceWaiter == null) return;
			_resourceWaiter.Stop();
			_resourceWaiter = null;
		}

		#endregion
	}
}
