/*
 * Lets an inspector flag switch the sibling widget's anchor updating between every frame and
 * enable-only. Update applies the flag only when it differs from the last applied value, which
 * starts as false. Switching to every frame also forces an immediate anchor pass.
 */
using QUATELOR.Common.NAnimation.Animated;
using UnityEngine;

namespace QUATELOR.Common
{
	[RequireComponent(typeof(UIWidget))]
	public class NAnimatorAnchorHandler : MonoBehaviour
	{
		[SerializeField]
		private bool _setAnchorsToUpdate;
		private bool _cachedAnchorsToUpdateStatus;
		private UIWidget _widget;

		private void Awake()
		{
			_widget = GetComponent<UIWidget>();
		}

		private void Update()
		{
			if (_setAnchorsToUpdate != _cachedAnchorsToUpdateStatus)
			{
				_cachedAnchorsToUpdateStatus = _setAnchorsToUpdate;
				_widget.updateAnchors = _setAnchorsToUpdate ? UIRect.AnchorUpdate.OnUpdate : UIRect.AnchorUpdate.OnEnable;
				if (_setAnchorsToUpdate)
				{
					_widget.UpdateAnchors();
				}
			}
		}
	}
}
