/*
 * Lets a dialog receive its parameters and a callback for reporting its result.
 */
using System;

namespace QUATELOR.Deprecated.Dialogs
{
    public interface IDialog
    {
        void Init(INUIDialogParameters parameters, Action<INUIDialogResult> onFinished);
    }
}
