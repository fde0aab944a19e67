/*
 * Lists network error codes, where None is 0 and SendFailed is 1.
 */
namespace SA.Network
{
    public enum ErrorCode
    {
        None,
        SendFailed
    }
}
