/*
 * Names loader error kinds; None, value 0, is the default.
 */
namespace SA.Network
{
    public enum LoaderErrorCode
    {
        None,
        Unspecified,
        Timeout,
        CrcMismatch,
        InvalidBundle,
        NullBundle,
        WrongJson
    }
}
