/*
 * An NLocalizedButton with an extra time label. Setup with a number formats those seconds with the
 * Default time format, and the two-argument Setup sets the caption through the inherited Setup and
 * then the time.
 */
using System;
using UI.Helpers;

namespace QUATELOR.Widgets.Buttons
{
    public class NTimerButton : NLocalizedButton
    {
        public UILabel TimeLabel;

        public void Setup(double timeInSeconds)
        {
            TimeLabel.text = CommonUIHelpers.TimeToString(TimeSpan.FromSeconds(timeInSeconds), Common.Helpers.NFormatHelperEnums.ValueFormatTime.Default);
        }

        public void Setup(string buttonID, double timeInSeconds)
        {
            Setup(buttonID);
            Setup(timeInSeconds);
        }
    }
}
