/*
 * Keeps an NGUI widget over a moving world point supplied by an ITargetSource. The point is
 * projected through GameCamera into viewport space, placed in UICamera world space, and read back
 * as a local position. Each Update then optionally fades the widget by the point's height on
 * screen and applies scale factors and offsets. SetSource enables the component and positions it
 * at once. Update turns the component off when the source is missing or reports it should stop
 * following, so SetSource is the only path shown that turns it back on.
 */
using System;
using UnityEngine;

namespace UI.Helpers
{
	[AddComponentMenu("UI/Helpers/Follow Target")]
	public class NFollowTarget : MonoBehaviour
	{
		[Range(0f, 10f)]
		public float SafeFactor = 1f;
		public float XFactorOffset = 1f;
		public float YFactorOffset = 1f;

		public Camera GameCamera;
		public Camera UICamera;
		public bool ForcedVisibility = false;

		[Range(0f, 1f)]
		public float FadeStartDistance = 0.5f;
		[Range(0f, 1f)]
		public float FadeFinalDistance = 0.8f;
		public bool FadeActive = false;

		public float XOffset;
		public float YOffset;

		/// <summary>
		/// Absolute widget bounds captured once in Start; later size changes are not picked up.
		/// </summary>
		private Bounds _bounds;

		private Transform _currentTransform;
		private UIWidget _widget;

		private ITargetSource _source;

		/// <summary>
		/// Calls Update directly so the widget jumps to the target in the same frame instead of
		/// waiting a frame.
		/// </summary>
		public void SetSource(ITargetSource source)
		{
			_source = source;
			if (_source != null)
			{
				enabled = true;
				Update();
			}
		}

		protected void Awake()
		{
			_currentTransform = transform;
			// Fade writes to this widget, so a UIWidget must sit on the same object whenever
			// FadeActive is set.
			_widget = GetComponent<UIWidget>();
		}

		protected void Start()
		{
			if (UICamera == null)
			{
				// Falls back to whichever camera NGUI reports for this object's layer when none is
				// assigned.
				UICamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}
			_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		}

		private void Update()
		{
			// Disabling here stops all per-frame work until SetSource is called again with a
			// source.
			if (_source == null || !_source.ShouldFollow())
			{
				enabled = false;
				return;
			}

			// GetCorrectPosition already moves the transform, so even when the bounds check
			// returns early the widget sits at the unscaled projected spot.
			Vector3 worldCorrectPosition = this.GetCorrectPosition();
			if (!ForcedVisibility && !this.CheckIfNotOutOfBounds(worldCorrectPosition))
			{
				return;
			}
			if (FadeActive)
			{
				this.Fade();
			}
			transform.localPosition = this.TweakPosition(worldCorrectPosition);
		}

		private Vector3 GetCorrectPosition()
		{
			// The viewport point is shared by both cameras, so the UI point lines up with the
			// target on screen whatever their projections.
			Vector3 viewP = GameCamera.WorldToViewportPoint(_source.GetPosition());
			transform.position = UICamera.ViewportToWorldPoint(viewP);
			// Writing world position and then reading localPosition converts the point into the
			// parent's space; z is zeroed so depth never shifts the widget.
			viewP = _currentTransform.localPosition;
			viewP.z = 0;
			return viewP;
		}

		private bool CheckIfNotOutOfBounds(Vector3 pos)
		{
			return !(((pos.x + _bounds.size.x * SafeFactor) < 0) &&
					 ((pos.x - _bounds.size.x * SafeFactor) > Screen.width) &&
					 ((pos.y + _bounds.size.y * SafeFactor) < 0) &&
					 ((pos.y - _bounds.size.y * SafeFactor) > Screen.height));
		}

		private void Fade()
		{
			float alpha = 1.0f;
			Vector3 screenPos = UICamera.ViewportToScreenPoint(GameCamera.WorldToViewportPoint(_source.GetPosition()));
			// Vertical screen fraction of the target, 0 at the bottom and 1 at the top.
			float posInScreen = screenPos.y / Screen.height;

			// Both checks rewrite the serialized fields, so bad inspector values are corrected in
			// place.
			if (FadeStartDistance < 0f)
			{
				FadeStartDistance = 0f;
			}

			if (FadeFinalDistance < FadeStartDistance)
			{
				FadeFinalDistance = FadeStartDistance;
			}

			float fadeSize = FadeFinalDistance - FadeStartDistance;
			float posSincePositionStart = posInScreen - FadeStartDistance;
			float posSincePositionFinal = posInScreen - FadeFinalDistance;

			// When start equals final, every point at or past start takes this branch, so the
			// division below never divides by zero.
			if (posSincePositionFinal >= 0)
			{
				alpha = 0f;
			}
			else
			{
				if (posSincePositionStart > 0)
				{
					// Linear fade; with start 0.5, final 0.8 and the target at 0.65 of the height,
					// alpha = 1 - 0.15 / 0.3 = 0.5.
					alpha = 1f - (posSincePositionStart / fadeSize);
				}
				else
					alpha = 1f;
			}
			_widget.alpha = alpha;
		}

		private Vector3 TweakPosition(Vector3 pos)
		{
			// Example: pos (100, 40), XFactorOffset 2, XOffset 10 gives x = 210; z is forced to 0.
			return new Vector3(pos.x * XFactorOffset + XOffset, pos.y * YFactorOffset + YOffset, 0);
		}

		public interface ITargetSource
		{
			Vector3 GetPosition();
			bool ShouldFollow();
		}

		public class FuncSource : ITargetSource
		{
			private Func<Vector3> _callback;

			public FuncSource(Func<Vector3> callback)
			{
				_callback = callback;
			}

			public Vector3 GetPosition()
			{
				return _callback();
			}

			public bool ShouldFollow()
			{
				// Following lasts only while a callback exists; a null callback makes Update
				// disable the component.
				return _callback != null;
			}
		}
	}
}
