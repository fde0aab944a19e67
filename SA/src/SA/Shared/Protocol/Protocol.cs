/*
 * Declares the remote call interface as delegate types, each tagged with an RPCFunction attribute
 * whose string is exactly the delegate's own name. A delegate's signature sets the call style. A
 * byte[] data parameter carries the request payload, and an Action<byte[]> callback receives the
 * reply as bytes. A delegate without a callback has no reply path in its signature. The only
 * values held are two version strings, and the nested Corporation class groups more delegates
 * under the same rules.
 */
using System;
using GERRPC;

namespace SA.Shared.Protocol
{
    /// <summary>
    /// Static, so it holds only constants and nested delegate types; nothing is instantiated and no
    /// member keeps state between calls.
    /// </summary>
    public static class Protocol
    {
        /// <summary>
        /// Login and game versions are separate constants, so either can be changed without
        /// touching the other; both hold the same string.
        /// </summary>
        public const string LoginProtocolVersion = "1.0.0";
        public const string GameProtocolVersion = "1.0.0";

        #region CLIENT.ADMIN

        /// <summary>
        /// Of all the delegates here, only GetUsers and BanUser also carry RPCConnectionProperty,
        /// naming LoginNodeConnection; every other delegate has just its function name.
        /// </summary>
        [RPCFunction("GetUsers"),RPCConnectionProperty("LoginNodeConnection")]
        public delegate void GetUsers(byte[] data, Action<byte[]> callback);

        [RPCFunction("BanUser"),RPCConnectionProperty("LoginNodeConnection")]
        public delegate void BanUser(byte[] data, Action<byte[]> callback);

        #endregion

        #region CLIENT.GAME

        /// <summary>
        /// This is the usual request/response shape: the payload goes in data and the answer comes
        /// back as bytes through callback. The byte layout of both sides is set by whatever code
        /// encodes and decodes them, not by this declaration.
        /// </summary>
        [RPCFunction("TeleportBase")]
        public delegate void TeleportBase(byte[] data, Action<byte[]> callback);

        [RPCFunction("SetAvatarUrl")]
        public delegate void SetAvatarUrl(byte[] data, Action<byte[]> callback);

        [RPCFunction("ExecuteCommand")]
        public delegate void ExecuteCommand(byte[] data, Action<byte[]> callback);

        /// <summary>
        /// Takes no payload, only a callback, so making the call is the whole request; EmptyPing,
        /// GetServerTime and the other callback-only delegates follow the same form.
        /// </summary>
        [RPCFunction("ClientResync")]
        public delegate void ClientResync(Action<byte[]> callback);

        [RPCFunction("RequestUserNameChange")]
        public delegate void RequestUserNameChange(byte[] data, Action<byte[]> callback);

        [RPCFunction("ValidateName")]
        public delegate void ValidateName(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetServerTime")]
        public delegate void GetServerTime(Action<byte[]> callback);

        [RPCFunction("BuyPromo")]
        public delegate void BuyPromo(byte[] data, Action<byte[]> callback);

        #region  Login
        [RPCFunction("EmptyPing")]
        public delegate void EmptyPing(Action<byte[]> callback);

        /// <summary>
        /// The delegate returns void, so any outcome of connecting and verifying must come back in
        /// the bytes passed to callback; ClientReconnect below has the same shape.
        /// </summary>
        [RPCFunction("ClientConnectAndVerify")]
        public delegate void ClientConnectAndVerify(byte[] data, Action<byte[]> callback);

        #endregion

        #region Reconnect

        [RPCFunction("ClientReconnect")]
        public delegate void ClientReconnect(byte[] data, Action<byte[]> callback);

        #endregion

        #region LevelUp

        /// <summary>
        /// There is no callback parameter, so this call is one-way: the sender gets nothing back
        /// through it, and any answer would have to arrive as a separate call.
        /// </summary>
        [RPCFunction("ClientParamsReady")]
        public delegate void ClientParamsReady(byte[] data);

        [RPCFunction("ParamsDownload")]
        public delegate void ParamsDownload(byte[] data);

        /// <summary>
        /// Unlike its one-way neighbours ClientParamsReady and ParamsDownload, ClientUserReady
        /// expects a reply through callback.
        /// </summary>
        [RPCFunction("ClientUserReady")]
        public delegate void ClientUserReady(byte[] data, Action<byte[]> callback);

        [RPCFunction("SetTutorialCommand")]
        public delegate void SetTutorialCommand(byte[] data);

        [RPCFunction("OfflineReportsCommand")]
        public delegate void OfflineReportsCommand(byte[] data);

        [RPCFunction("CheckNpcFree")]
        public delegate void CheckNpcFree(byte[] data, Action<byte[]> callback);

        #endregion

        #region Map

        [RPCFunction("GetForeignFlights")]
        public delegate void GetForeignFlights(Action<byte[]> callback);

        [RPCFunction("LoadDataForQuads")]
        public delegate void LoadDataForQuads(byte[] data, Action<byte[]> callback);

        /// <summary>
        /// Sends its payload without a callback, unlike LoadDataForQuads just above, so nothing
        /// comes back on this call itself.
        /// </summary>
        [RPCFunction("ListenToQuadChanges")]
        public delegate void ListenToQuadChanges(byte[] data);

        [RPCFunction("LoadStaticMapData")]
        public delegate void LoadStaticMapData(Action<byte[]> callback);

        [RPCFunction("GetZoom")]
        public delegate void GetZoom(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetPlanetInfoCommand")]
        public delegate void GetPlanetInfoCommand(byte[] data, Action<byte[]> callback);

        #endregion

        #region Flight

        /// <summary>
        /// RequestSystemAction is the only delegate in this region and is one-way, taking just a
        /// payload.
        /// </summary>
        [RPCFunction("RequestSystemAction")]
        public delegate void RequestSystemAction(byte[] data);

        #endregion

        #region Flight-scene

        /// <summary>
        /// Every Send* delegate in this region takes only data, so each one is a one-way push with
        /// no reply.
        /// </summary>
        [RPCFunction("SendNpcAdded")]
        public delegate void SendNpcAdded(byte[] data);

        [RPCFunction("SendNpcRemoved")]
        public delegate void SendNpcRemoved(byte[] data);

        [RPCFunction("SendForeignFlights")]
        public delegate void SendForeignFlights(byte[] data);

        [RPCFunction("SendForeignFlight")]
        public delegate void SendForeignFlight(byte[] data);

        [RPCFunction("SendCorporationForeignFlight")]
        public delegate void SendCorporationForeignFlight(byte[] data);

        [RPCFunction("SendCorporationFlight")]
        public delegate void SendCorporationFlight(byte[] data);

        #endregion

        #region GameHandler

        /// <summary>
        /// SentNotice and CompleteTimelineProcessCommand are also one-way, taking a payload and no
        /// callback.
        /// </summary>
        [RPCFunction("SentNotice")]
        public delegate void SentNotice(byte[] data);

        [RPCFunction("CompleteTimelineProcessCommand")]
        public delegate void CompleteTimelineProcessCommand(byte[] data);

        #endregion

        #region Messenger

        [RPCFunction("AddMessengerFriend")]
        public delegate void AddMessengerFriend(byte[] data, Action<byte[]> callback);

        /// <summary>
        /// This is the only delegate with neither a payload nor a callback, so invoking it carries
        /// no data and yields no result.
        /// </summary>
        [RPCFunction("ReattachMessenger")]
        public delegate void ReattachMessenger();

        [RPCFunction("ApplyNicknameToken")]
        public delegate void ApplyNicknameToken(byte[] data, Action<byte[]> callback);

        #region Corporation
        /// <summary>
        /// The nested static class places these delegates under Protocol.Corporation. Their
        /// RPCFunction strings carry no corporation prefix, yet none repeats a name used elsewhere
        /// in Protocol, so each string still points to a single delegate.
        /// </summary>
        public static class Corporation
        {
            [RPCFunction("ApplyToCorporation")]
            public delegate void ApplyToCorporation(byte[] data, Action<byte[]> callback);

            [RPCFunction("CancelRequest")]
            public delegate void CancelRequest(byte[] data, Action<byte[]> callback);

            [RPCFunction("CreateCorporation")]
            public delegate void CreateCorporation(byte[] data, Action<byte[]> callback);

            [RPCFunction("FindCorporations")]
            public delegate void FindCorporations(byte[] data, Action<byte[]> callback);

            [RPCFunction("FindRecommendedCorporations")]
            public delegate void FindRecommendedCorporations(byte[] data, Action<byte[]> callback);

            /// <summary>
            /// GetApplicationRequests, GetCorporationMembers, GetOwnCorporationInfo,
            /// LeaveCorporation, IsJoinOrCreateCorporationRewardReceived and RequestSalary take
            /// only a callback; every other delegate in this class sends a payload as well.
            /// </summary>
            [RPCFunction("GetApplicationRequests")]
            public delegate void GetApplicationRequests(Action<byte[]> callback);

            [RPCFunction("GetCorporationInfo")]
            public delegate void GetCorporationInfo(byte[] data, Action<byte[]> callback);

            [RPCFunction("GetCorporationMember")]
            public delegate void GetCorporationMember(byte[] data, Action<byte[]> callback);

            [RPCFunction("GetCorporationMembers")]
            public delegate void GetCorporationMembers(Action<byte[]> callback);

            [RPCFunction("GetOwnCorporationInfo")]
            public delegate void GetOwnCorporationInfo(Action<byte[]> callback);

            [RPCFunction("GetTopCorporations")]
            public delegate void GetTopCorporations(byte[] data, Action<byte[]> callback);

            [RPCFunction("KickFromCorporation")]
            public delegate void KickFromCorporation(byte[] data, Action<byte[]> callback);

            [RPCFunction("LeaveCorporation")]
            public delegate void LeaveCorporation(Action<byte[]> callback);

            [RPCFunction("IsJoinOrCreateCorporationRewardReceived")]
            public delegate void IsJoinOrCreateCorporationRewardReceived(Action<byte[]> callback);

            [RPCFunction("ReplyToCorporationRequest")]
            public delegate void ReplyToCorporationRequest(byte[] data, Action<byte[]> callback);

            [RPCFunction("EditCorporation")]
            public delegate void EditCorporation(byte[] data, Action<byte[]> callback);

            [RPCFunction("SetRank")]
            public delegate void SetRank(byte[] data, Action<byte[]> callback);

            [RPCFunction("RequestSalary")]
            public delegate void RequestSalary(Action<byte[]> callback);

            [RPCFunction("ValidateCorporationName")]
            public delegate void ValidateCorporationName(byte[] data, Action<byte[]> callback);

            [RPCFunction("ValidateCorporationTag")]
            public delegate void ValidateCorporationTag(byte[] data, Action<byte[]> callback);

            [RPCFunction("IncreaseEfficiencyTier")]
            public delegate void IncreaseEfficiencyTier(byte[] data, Action<byte[]> callback);

            [RPCFunction("DecreaseEfficiencyTier")]
            public delegate void DecreaseEfficiencyTier(byte[] data, Action<byte[]> callback);

            [RPCFunction("AddNews")]
            public delegate void AddNews(byte[] data, Action<byte[]> callback);

            [RPCFunction("MarkNewsAsSeen")]
            public delegate void MarkNewsAsSeen(byte[] data, Action<byte[]> callback);
        }

        #endregion

        /// <summary>
        /// Although it sits between the Corporation class and the Quests region, this delegate is a
        /// direct member of Protocol and is referenced as Protocol.SendQuestsCommand.
        /// </summary>
        [RPCFunction("SendQuestsCommand")]
        public delegate void SendQuestsCommand(byte[] data);

        #region Quests

        [RPCFunction("SendQuestCompleted")]
        public delegate void SendQuestCompleted(byte[] data);

        [RPCFunction("ConfirmQuestCompleted")]
        public delegate void ConfirmQuestCompleted(byte[] data, Action<byte[]> callback);

        /// <summary>
        /// Among the Confirm* calls, only ConfirmTimelineProcessCreation is one-way;
        /// ConfirmQuestCompleted, ConfirmTimelineProcessStarted and ConfirmTimelineProcessCompleted
        /// all expect a reply through callback.
        /// </summary>
        [RPCFunction("ConfirmTimelineProcessCreation")]
        public delegate void ConfirmTimelineProcessCreation(byte[] data);

        [RPCFunction("ConfirmTimelineProcessStarted")]
        public delegate void ConfirmTimelineProcessStarted(byte[] data, Action<byte[]> callback);

        [RPCFunction("ConfirmTimelineProcessCompleted")]
        public delegate void ConfirmTimelineProcessCompleted(byte[] data, Action<byte[]> callback);

        #endregion

        #region ServerParams

        /// <summary>
        /// Every delegate in this region expects a reply, and all of them except GetCurrentEvents
        /// also send a payload.
        /// </summary>
        [RPCFunction("GetLeagueUsers")]
        public delegate void GetLeagueUsers(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetLeagueUser")]
        public delegate void GetLeagueUser(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetLeagueCorporations")]
        public delegate void GetLeagueCorporations(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetLeagueCorporation")]
        public delegate void GetLeagueCorporation(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetPersonalEventTop")]
        public delegate void GetPersonalEventTop(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetCurrentEvents")]
        public delegate void GetCurrentEvents(Action<byte[]> callback);

        [RPCFunction("GetNextEvents")]
        public delegate void GetNextEvents(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetCorporateEventTop")]
        public delegate void GetCorporateEventTop(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetCorporationPersonalEventTop")]
        public delegate void GetCorporationPersonalEventTop(byte[] data, Action<byte[]> callback);

        [RPCFunction("GetPlanetIdByContactId")]
        public delegate void GetPlanetIdByContactId(byte[] data, Action<byte[]> callback);

        #endregion

        /// <summary>
        /// SoftStop and SendContactId are one-way, each taking only a payload and returning nothing
        /// through its signature.
        /// </summary>
        [RPCFunction("SoftStop")]
        public delegate void SoftStop(byte[] data);

        [RPCFunction("SendContactId")]
        public delegate void SendContactId(byte[] data);

        #endregion

        #endregion
    }

}
