/*
 * An NBaseButton with a localized caption and a time label. SetTime turns a count of seconds into
 * a TimeSpan and formats it with the Process time format. Setup passes a locale id to the caption,
 * while SetText passes raw text.
 */
using System;
using QUATELOR.Common.Helpers.NConstants;
using QUATELOR.Localization;
using UnityEngine;

namespace QUATELOR.Widgets.Buttons
{
    [ExecuteInEditMode]
    public class NLocalizedTimerButton : NBaseButton
    {
        public QUATELORLabelLocale ButtonName;

        public UILabel LabelTime;

        [SerializeField]
        public string LocaleStringId;

        public void SetTimeAndText(double timeInSeconds, string text)
        {
            SetTime(timeInSeconds);
            SetText(text);
        }

        public void Setup(string buttonID)
        {
            ButtonName.Set(buttonID);
        }

        public void SetTime(double timeInSeconds)
        {
            // TimeSpan.FromSeconds throws for NaN or for values beyond TimeSpan's range.
            var ts = TimeSpan.FromSeconds(timeInSeconds);
            LabelTime.text = Common.TimeFormatHelper.ApplyFormatTime(ts, Common.Helpers.NFormatHelperEnums.ValueFormatTime.Process);
        }

        public void SetText(string text)
        {
            ButtonName.SetText(text);
        }
    }
}
