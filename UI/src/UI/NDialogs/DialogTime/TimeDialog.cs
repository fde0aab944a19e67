using QUATELOR.Deprecated.Dialogs;
using QUATELOR.Widgets.Buttons;
using UI.Helpers;
using UI.NDialogs.DialogYesNo;
using UnityEngine;

namespace UI.NDialogs.DialogTime
{
    /// <summary>
    /// Dialog contains title, message and buttons yes and no. Pressing on the buttons allows the user to confirm or decline actions.
    /// </summary>
    public class TimeDialog : YesNoDialog
    {
        [SerializeField] private NLocalizedBuyButton _timeButton;

        /// <summary>
        /// Runs the full yes/no setup first, then shows the time as the cost on the time button.
        /// </summary>
        public override void Init(INUIDialogParameters parameters, System.Action<INUIDialogResult> onFinished)
        {
            base.Init(parameters, onFinished);
            var timeDialogParameters = (TimeDialogParameters) parameters;

            // Time is passed through CommonUIHelpers.TimeToString, whose unit is defined there.
            _timeButton.SetCost(CommonUIHelpers.TimeToString(timeDialogParameters.Time));
        }
    }
}
