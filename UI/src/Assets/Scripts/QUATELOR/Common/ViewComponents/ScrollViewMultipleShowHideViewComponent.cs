/*
 * Show/hide component for a scroll view. Showing turns the object on and refreshes the scroll
 * view's content and position before the base animations start, and hiding turns it off once they
 * end.
 */
using QUATELOR.Widgets;
using UnityEngine;

namespace Assets.Scripts.QUATELOR.Common.ViewComponents
{
    public sealed class ScrollViewMultipleShowHideViewComponent : ShowHideViewComponentBase<IScrollViewMultipleShowHideViewComponentMaster>
    {
        [SerializeField] private NScrollView _scrollView;
        [SerializeField] private UIWidget _forcedBoundsWidget;

        protected override void OnActivated(bool immediately)
        {
            _forcedBoundsWidget.alpha = 0;
            gameObject.SetActive(true);
            _scrollView.SetForcedBoundsWidget(_forcedBoundsWidget);
            _scrollView.OnContentRefreshed();
            View.OnSetScrollViewPosition();
            _forcedBoundsWidget.UpdateAnchors();
            base.OnActivated(immediately);
        }

        protected override void OnHideFinished()
        {
            // The component was shown again while the hide animation ran, so the object stays on.
            if (IsActive)
            {
                return;
            }

            gameObject.SetActive(false);
        }
    }
}
