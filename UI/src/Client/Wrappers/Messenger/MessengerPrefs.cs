/*
 * Implements IMessengerPrefs for one profile id without keeping any state: GetDateTime returns the
 * zero-tick DateTime for every guid, and the set and reset calls ignore their arguments.
 */
using System;
using SA.Messenger.Client;

namespace Client.Wrappers.Messenger
{
    public sealed class MessengerPrefs : IMessengerPrefs
    {
        public MessengerPrefs(int profileId)
        {
            ProfileId = profileId;
        }
        
        public int ProfileId { get; private set; }

        public DateTime GetDateTime(Guid guid)
        {
            return new DateTime(0);
        }
        
        public void SetDateTime(Guid guid, DateTime dateTime)
        {
            
        }
        
        public void ResetDateTime(Guid guid)
        {
            
        }
        
        private string GetKey(Guid guid)
        {
            // Joins the profile id and the guid text into one string. For id 7 this gives "7"
            // followed by the guid.
            return ProfileId + string.Empty + guid;
        }
    }
}
