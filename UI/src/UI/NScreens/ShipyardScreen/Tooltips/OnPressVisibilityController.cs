/*
 * Shows a tooltip once a press has been held for _framesBeforeShow frames, hides it on release,
 * and on drag cancels a pending show and hides the tooltip beyond _moveToHide. Example: with
 * _framesBeforeShow at 3, Update counts 0, 1 and 2 up to 3 and shows the tooltip on the fourth
 * pressed frame.
 */
using UnityEngine;

namespace UI.NScreens.ShipyardScreen.Tooltips
{
	public class OnPressVisibilityController : TooltipVisibilityController
	{
		[SerializeField] private float _moveToHide;
		[SerializeField] private int _framesBeforeShow;

		private bool _pressed;

		private bool _showPending;
		private int _showFrameCounter;

		private Vector2 _touchStartPoint;
		private Vector2 _dragOffset;

		private void CancelShow()
		{
			_showPending = false;
			_showFrameCounter = 0;
		}

		private void OnPress(bool pressed)
		{
			if (pressed)
			{
				_touchStartPoint = UICamera.currentTouch.pos;
				
				_showPending = true;
				_showFrameCounter = 0;
			}
			else
			{
				// Releasing always hides the tooltip and drops a pending show.
				OnHideTooltip();
				_showPending = false;
			}
		
			_pressed = pressed;
		}

		private void OnDrag()
		{
			if (!_pressed) return;
			
			// Any drag cancels a pending show, even one shorter than _moveToHide.
			CancelShow();
            _dragOffset = _touchStartPoint - UICamera.currentTouch.pos;
            // The distance is measured from where the press started, not from the previous drag
            // position.
            var isTooltipHideByDrag = _dragOffset.magnitude > _moveToHide;
            if (isTooltipHideByDrag)
            {
                OnHideTooltip();
            }
		}
		
		private void Update()
		{
			if (_pressed && _showPending)
			{
				if (_showFrameCounter >= _framesBeforeShow)
				{
					OnShowTooltip();
					CancelShow();
				}
				else
				{
					_showFrameCounter++;
				}
			}
		}
	}
}
