#region

using System.Collections.Generic;
using MessagePack;
using SA.Common.Versioning;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Params;

#endregion

namespace SA.Shared.Logic.Transferable
{
    /// <summary>
    /// Handshake payload the client sends when it connects.
    /// </summary>
    [MessagePackObject]
    public class ConnectionData
    {
        #region Constructors

        /// <summary>
        /// Empty constructor used by MessagePack; the other constructor is for callers.
        /// </summary>
        public ConnectionData()
        {
        }

        /// <param name="token">Connection token</param>
        /// <param name="paramsInfo">All game parameters</param>
        /// <param name="installationData">Client device characteristics</param>
        /// <param name="clientSharedLogicVersion">Client version</param>
        /// <param name="userName">User name (From FB for example)</param>
        /// <param name="socialNetworks">Social networks of the user</param>
        /// <param name="clientGameProtocolVersion">Client version</param>
        public ConnectionData(
            string token,
            string clientSharedLogicVersion,
            string clientGameProtocolVersion,
            string userName,
            ParamsTransferInfo[] paramsInfo,
            InstallationData installationData,
            IList<SocialNetworkData> socialNetworks,
            string avatarUrl)
        {
            // Parameter order differs from property key order; the keys, not this order, fix the
            // wire layout.
            Token = token;
            ClientSharedLogicVersion = clientSharedLogicVersion;
            // Two separate versions are sent, one for the shared logic and one for the game
            // protocol.
            ClientGameProtocolVersion = clientGameProtocolVersion;
            ParamsInfo = paramsInfo;
            InstallationData = installationData;
            // The list is stored as given, not copied.
            SocialNetworks = socialNetworks;
            UserName = userName;
            // Avatar URL has no param doc entry but is assigned like the others.
            AvatarUrl = avatarUrl;
        }

        #endregion

        #region Переменные и свойства

        /// <summary>
        /// Game Token
        /// </summary>
        [Key(0)]
        public string Token { get; set; }

        /// <summary>
        /// Версия клиентской части
        /// </summary>
        [Key(1)]
        public string ClientSharedLogicVersion { get; set; }

        /// <summary>
        /// Версия клиентской части
        /// </summary>
        [Key(2)]
        public string ClientGameProtocolVersion { get; set; }

        /// <summary>
        /// Параметры игры
        /// </summary>
        [Key(3)]
        public ParamsTransferInfo[] ParamsInfo { get; set; }

        /// <summary>
        /// Параметры устройства
        /// </summary>
        [Key(4)]
        public InstallationData InstallationData { get; set; }

        /// <summary>
        /// Social networks
        /// </summary>
        [Key(5)]
        public IList<SocialNetworkData> SocialNetworks { get; set; }

        /// <summary>
        /// User name (if exists)
        /// </summary>
        [Key(6)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets user's avatar URL
        /// </summary>
        [Key(7)]
        public string AvatarUrl { get; set; }

        #endregion
    }
}
