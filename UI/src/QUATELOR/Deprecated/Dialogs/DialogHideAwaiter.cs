/*
 * Base for helpers that close one dialog. Init stores the dialog type and manager, and subclasses
 * call HideDialog, which hides the dialog and then clears the manager, so Init must precede each
 * HideDialog.
 */
namespace QUATELOR.Deprecated.Dialogs
{
    public abstract class DialogHideAwaiter
    {
        private QUATELORDialog _dialogManager;
        private QUATELORDialogType _dialogType;

        public void Init(QUATELORDialogType dialogType, QUATELORDialog dialogManager)
        {
            _dialogType = dialogType;
            _dialogManager = dialogManager;
        }

        public virtual void Uninit()
        {
            _dialogManager = null;
        }

        protected void HideDialog()
        {
            _dialogManager.HideDialog(_dialogType);
            Uninit();
        }
    }
}
