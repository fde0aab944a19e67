/*
 * Slide-in panel that lists every item of one offer. Setup reuses pooled CommonItemWidget
 * instances, adds more when the offer has extra items, hides the surplus, then asks the grid to
 * reposition. SetVisible moves the panel's local y between ShownY and HiddenY with a DOTween
 * tween, or jumps there at once when asked. The object is activated before it slides in and
 * deactivated after it slides out. _currentY holds the tweened position, so a new tween starts
 * from wherever the last one stopped.
 */
using System.Collections.Generic;
using DG.Tweening;
using QUATELOR.Widgets;
using QUATELOR.Widgets.WrapContent;
using NWrapContentBridge = QUATELOR.Widgets.WrapContent.NWrapContentBridge;
using UnityEngine;

namespace UI.NScreens.NPromoScreen
{
	public class NPromoOffersScreenFullList : MonoBehaviour, NWrapContentBridge.IListItemParent
	{
		[SerializeField] private NWrapContentContext _wrapContext;

		[SerializeField] private NScrollView _scrollView;

		[SerializeField] private NScrollView _uiScrollView;

		[SerializeField] private UIGrid _uiGrid;

		[SerializeField] private GameObject _prefabItem;

		private NWrapContentBridge.NWrapContentBridge<NPromoOffersScreenOfferItem, NPromoOffersScreenOfferItemModel,
			NPromoOffersScreenFullList> _wrapContentBridge;

		private Tween _animationTween;

		private bool _isVisible;

		private const float ShownY = 0f;

		private const float HiddenY = -840f;

		private NPromoOffersScreenOfferModel _model;

		[HideInInspector] public float AnimationTime = 0.5f;

		/// <summary>
		/// Starts at the hidden position, matching _isVisible being false.
		/// </summary>
		private float _currentY = HiddenY;

		/// <summary>
		/// Pool that grows only; widgets are hidden, never destroyed, when an offer has fewer
		/// items.
		/// </summary>
		private List<CommonItemWidget> _instantiatedItems = new List<CommonItemWidget>();
		
        
		public void ToggleVisible(bool immediately = false)
		{
			SetVisible(!_isVisible, immediately);
		}

		public void Setup(NPromoOffersScreenOfferModel model)
		{
			_model = model;

			int index = 0;
			foreach (var modelPromoItem in _model.PromoItems)
			{
				CommonItemWidget item;
				if (_instantiatedItems.Count > index)
				{
					item = _instantiatedItems[index];
					item.gameObject.SetActive(true);
				}
				else
				{
					var go = Instantiate(_prefabItem);
					go.SetActive(true);
					// Assigning transform.parent keeps world scale, so local scale is reset to one
					// afterwards.
					go.transform.parent = _uiGrid.transform;
					go.transform.localScale = Vector3.one;
					item = go.GetComponent<CommonItemWidget>();
					_instantiatedItems.Add(item);
				}

				item.Setup(modelPromoItem);
				index++;
			}

			// With 5 pooled widgets and 3 items, widgets 3 and 4 are hidden.
			for (int i = index; i < _instantiatedItems.Count; i++)
			{
				_instantiatedItems[i].gameObject.SetActive(false);
			}

			_uiGrid.repositionNow = true;
		}

		public void SetVisible(bool visible, bool immediately = false)
		{
			// A repeat request for the current state is ignored unless immediately is set, which
			// reapplies it.
			if (_isVisible == visible && !immediately)
			{
				return;
			}

			_isVisible = visible;


			if (_animationTween != null)
			{
				// Stops a tween still running so two tweens don't drive _currentY at once.
				_animationTween.Kill();
			}

			var targetY = visible ? ShownY : HiddenY;

			if (immediately)
			{
				gameObject.SetActive(visible);
				SetYPosition(targetY);
				return;
			}
			
			if (visible)
			{
				// Anchors are updated before the object is enabled and starts sliding in.
				var uiWidget = GetComponent<UIWidget>();
				uiWidget.UpdateAnchors();
			
				gameObject.SetActive(true);
			}

			_animationTween = DOTween.To(() => _currentY, SetYPosition, targetY, AnimationTime)
				.SetEase(visible ? Ease.OutQuint : Ease.InQuint);

			if (!visible)
			{
				// Deactivates the panel only when the slide-out finishes.
				_animationTween.OnComplete(() => { gameObject.SetActive(false); });
			}
			else
			{
				_wrapContext.WrapContent.UpdateWrappedContent();
			}
		}

		private void SetYPosition(float y)
		{
			_currentY = y;

			var position = transform.localPosition;
			position.y = y;
			transform.localPosition = position;

			// While visible, the scroll view position is reset on each tween step.
			if (_isVisible)
			{
				_uiScrollView.ResetPosition();
			}
		}
	}
}
