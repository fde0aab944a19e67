/*
 * Names dialog icons; None, value 0, is the default.
 */
namespace UI.NDialogs
{
    public enum DialogIcon
    {
        None,
        Question,
        Warning,
        Error
    }
}
