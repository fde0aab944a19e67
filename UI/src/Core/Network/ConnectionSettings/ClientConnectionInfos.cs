/*
 * Holds connection state for one session: a connection info per server type, plus the user id,
 * token and realm id received along the way. ResetForReload drops only the Social and ClanServer
 * entries and clears the user id. It leaves the token, realm id, registration flag and other
 * entries in place.
 */
using System.Collections.Generic;
using GameSettings;
using static GameSettings.ApplicationSettings;

namespace Core.Network.ConnectionSettings
{
    
    public class ClientConnectionInfos
    {
        public Dictionary<ServerType, ConnectionInfo> Infos = new Dictionary<ServerType, ConnectionInfo>();

        public bool IsFirstRegistration { get; set; }
        public int ReceivedUserId { get; private set; }
        public string Token { get; private set; }

        public string RealmId { get; private set; }

        public void SetMasterUserId(int userId)
        {
            // Zero is refused here because 0 is the value ResetForReload uses to mean no user.
            if (userId == 0)
            {
                throw new System.Exception("An attempt to set 0 user id");
            }
            ReceivedUserId = userId;
        }
        
        public void SetToken(string token)
        {
            Token = token;
        }

        public void SetRealmId(string realmId)
        {
            RealmId = realmId;
        }

        public void ResetForReload()
        {
            Infos.Remove(ServerType.Social);    
            Infos.Remove(ServerType.ClanServer); 
            ReceivedUserId = 0;
        }
    }
}
