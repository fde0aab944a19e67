/*
 * Writes X and Y offsets to the clip offset of a UIPanel on the same object only when one of them
 * has changed, and then calls the OnLateUpdate hook for subclasses.
 */
using UnityEngine;

namespace QUATELOR.Common.NAnimation.Animated
{
	[ExecuteInEditMode]
	public class AnimatedPanelOffset : MonoBehaviour
	{
		[SerializeField] private float _xOffset;
		[SerializeField] private float _yOffset;

		/// <summary>
		/// Negated copies of the last applied offsets; a change shows as a non-zero sum with the
		/// current offset.
		/// </summary>
		private float _cachedReverseXOffset;
		private float _cachedReverseYOffset;

		private UIPanel _mPanel;

		public float XOffset
		{
			get { return _xOffset; }
			set { _xOffset = value; }
		}

		public float YOffset
		{
			get { return _yOffset; }
			set { _yOffset = value; }
		}

		private UIPanel MPanel
		{
			get
			{
				if (_mPanel == null)
				{
					_mPanel = GetComponent<UIPanel>();
				}

				return _mPanel;
			}
		}

		protected virtual void OnEnable()
		{
			if (_mPanel == null)
			{
				_mPanel = GetComponent<UIPanel>();
			}

			LateUpdate();
		}

		protected void LateUpdate()
		{
			bool hasChanges = false;

			// Example: offset 5 with cache 0 sums to 5, so the cache becomes -5 and the panel is
			// written. On the next frame the sum is 0 and nothing happens. A zero offset is not
			// written on the first frame.
			if (Mathf.Abs(_cachedReverseXOffset + _xOffset) > float.Epsilon)
			{
				_cachedReverseXOffset = -1 * _xOffset;
				hasChanges = true;
			}

			if (Mathf.Abs(_cachedReverseYOffset + _yOffset) > float.Epsilon)
			{
				_cachedReverseYOffset = -1 * _yOffset;
				hasChanges = true;
			}

			if (!hasChanges)
			{
				return;
			}

			if (_mPanel != null)
			{
				_mPanel.clipOffset = new Vector2(_xOffset, _yOffset);
			}

			OnLateUpdate();
		}

		protected virtual void OnLateUpdate()
		{
		}
	}
}
