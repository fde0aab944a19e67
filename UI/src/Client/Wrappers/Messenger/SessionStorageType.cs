/*
 * Two kinds of messenger session storage: Contact, the default 0, and Channel.
 */
namespace Client.Wrappers.Messenger
{
    public enum SessionStorageType
    {
        Contact,
        Channel
    }
}
