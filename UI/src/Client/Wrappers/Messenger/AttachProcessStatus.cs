/*
 * Four attach states; Detached is 0 and so the default value.
 */
namespace Client.Wrappers.Messenger
{
    public enum AttachProcessStatus
    {
        Detached,
        Waiting,
        Success,
        Failed
    }
}
