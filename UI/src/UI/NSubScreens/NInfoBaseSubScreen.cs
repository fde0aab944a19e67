/*
 * Abstract base that adds a title label and a scroll view to subscreens.
 */
using QUATELOR.Screens;
using QUATELOR.Widgets;

namespace UI.NSubScreens
{
    public abstract class NInfoBaseSubScreen : QUATELORSubScreen
    {
        public UILabel TitleLabel;
        public NScrollView ScrollView;
    }
}
