/*
 * Carries the per-setup options for the header widget: whether the background blur shows, whether
 * the header shows, and how the back button, resource panel and home button appear. The defaults
 * give an icon back button with the resource panel and home button visible.
 */
namespace UI.NStandalones.Header
{
    public class HeaderStandaloneWidgetParams : StandaloneWidgetParams
    {
        public bool ShowBlur;
        public HeaderStandaloneWidget.BackBtnState backBtnState;
        public HeaderStandaloneWidget.ResourcePanelState resPanelState;
        public HeaderStandaloneWidget.HomeButtonState homeButtonState;

        public HeaderStandaloneWidgetParams(bool showBlur, bool showHeader = true,
            HeaderStandaloneWidget.BackBtnState backBtnState = HeaderStandaloneWidget.BackBtnState.Icon,
            HeaderStandaloneWidget.ResourcePanelState resPanelState = HeaderStandaloneWidget.ResourcePanelState.Normal,
            HeaderStandaloneWidget.HomeButtonState homeButtonState = HeaderStandaloneWidget.HomeButtonState.Normal)
            : base(true)
        {
            ShowBlur = showBlur;
            // The base constructor always gets true, so this assignment afterwards is what sets
            // the final value of Show from showHeader.
            Show = showHeader;
            this.backBtnState = backBtnState;
            this.resPanelState = resPanelState;
            this.homeButtonState = homeButtonState;
        }
    }
}
