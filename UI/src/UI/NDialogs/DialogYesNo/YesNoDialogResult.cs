/*
 * Outcome of a yes/no dialog: yes gives YesClicked true; no and the additional button give both
 * flags false; abort and the back key give YesClicked false with BackClicked true.
 */
using QUATELOR.Deprecated.Dialogs;

namespace UI.NDialogs.DialogYesNo
{
    /// <summary>
    /// Result of <see cref="YesNoDialog"/> dialog output
    /// </summary>
    public sealed class YesNoDialogResult : INUIDialogResult
    {
        public bool YesClicked { get; private set; }
        
        public bool BackClicked { get; private set; }

        public YesNoDialogResult(bool yesClicked, bool backClicked = false)
        {
            YesClicked = yesClicked;
            BackClicked = backClicked;
        }
    }
}
