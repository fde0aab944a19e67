/*
 * Yes/no parameters with an empty abort label, so the abort button stays hidden, plus a Time value
 * that TimeDialog formats with CommonUIHelpers.TimeToString as its time button's cost.
 */
using QUATELOR.Deprecated.Dialogs;
using UI.NDialogs.DialogYesNo;

namespace UI.NDialogs.DialogTime
{
    /// <summary>
    /// Parameters for <see cref="TimeDialog"/>
    /// </summary>
    public class TimeDialogParameters : YesNoDialogParameters
    {
        public float Time { get; private set; }

        public TimeDialogParameters(string title, string text, string buttonYesText, string buttonNoText, float time) : base(title, text, buttonYesText, buttonNoText, string.Empty)
        {
            Time = time;
        }
    }
}
