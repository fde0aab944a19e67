/*
 * Routes touch input from an NGUI drag area to the nearest DragScrollViewReceiver among its
 * parents, not to a scroll view directly. The receiver is looked up on Start and again on
 * re-enable. While the tutorial is running, press, drag and scroll input is ignored on every
 * screen except the report screen.
 */
using Client.Wrappers.Tutorial;
using QUATELOR;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UI.NScreens
{
	public class DragScrollViewTrigger : UIDragScrollView
	{
		public DragScrollViewReceiver dragReceiver;

		[System.NonSerialized] private Transform mTrans;
		[System.NonSerialized] private DragScrollViewReceiver mScroll;
		[System.NonSerialized] private bool mAutoFind;
		[System.NonSerialized] private bool mStarted;
		[System.NonSerialized] private bool mPressed;

		private void OnEnable()
		{
			mTrans = transform;

			// Nothing is looked up before Start has run; after that, the lookup is redone only
			// when the receiver was found automatically or is missing.
			if (mStarted && (mAutoFind || mScroll == null))
				FindScrollView();
		}

		private void Start()
		{
			mStarted = true;
			FindScrollView();
		}

		private void FindScrollView()
		{
			var sv = NGUITools.FindInParents<DragScrollViewReceiver>(mTrans);

			// The field is overwritten when it is empty, or when it was found automatically and
			// the parent receiver has changed since; an inspector value that equals the parent is
			// also treated as found automatically.
			if (dragReceiver == null || (mAutoFind && sv != dragReceiver))
			{
				dragReceiver = sv;
				mAutoFind = true;
			}
			else if (dragReceiver == sv)
			{
				mAutoFind = true;
			}

			mScroll = dragReceiver;
		}

		private void OnDisable()
		{
			// A press still held when the object is disabled is released on the receiver, unless a
			// UIWrapContent lies below that receiver.
			if (mPressed && mScroll != null && mScroll.GetComponentInChildren<UIWrapContent>() == null)
			{
				mScroll.Press(false);
				mScroll = null;
			}
		}

		private void OnPress(bool pressed)
		{
			if (TutorialHelper.IsInTutorialMode && QUATELORSystem.Instance.CurrentScreen.ScreenType != QUATELOR.Screens.ScreenType.Report)
				return;

			mPressed = pressed;

			if (mAutoFind && mScroll != dragReceiver)
			{
				mScroll = dragReceiver;
				mAutoFind = false;
			}

			if (dragReceiver && enabled && NGUITools.GetActive(gameObject))
			{
				dragReceiver.Press(pressed);

				if (!pressed && mAutoFind)
				{
					dragReceiver = NGUITools.FindInParents<DragScrollViewReceiver>(mTrans);
					mScroll = dragReceiver;
				}
			}
		}

		private void OnDrag(Vector2 delta)
		{
			if (TutorialHelper.IsInTutorialMode && QUATELORSystem.Instance.CurrentScreen.ScreenType != QUATELOR.Screens.ScreenType.Report)
				return;
			
			if (dragReceiver && NGUITools.GetActive(this))
			{
				dragReceiver.Drag();
				IsDragging = true;
			}
		}

		private void OnDragAreaEnd()
		{
			IsDragging = false;
		}

		private void OnScroll(float delta)
		{
			if (TutorialHelper.IsInTutorialMode && QUATELORSystem.Instance.CurrentScreen.ScreenType != QUATELOR.Screens.ScreenType.Report)
				return;
			
			if (dragReceiver && NGUITools.GetActive(this))
				dragReceiver.Scroll(delta);
		}
	}
}
