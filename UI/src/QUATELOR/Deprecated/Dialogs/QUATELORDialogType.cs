/*
 * Names dialog kinds: message, yes/no, error and time.
 */
namespace QUATELOR.Deprecated.Dialogs
{
    public enum QUATELORDialogType
    {
        Message,
        YesNo,
        Error,
        Time
    }
}
