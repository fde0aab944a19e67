/*
 * Tests a message's sender id; a null Sender throws NullReferenceException.
 */
namespace SA.Messenger.Models
{
    public static class MessageExtensions
    {
        public static bool IsFrom(this Message message, long contactId)
        {
            return message.Sender.ContactId == contactId;
        }
    }
}
