/*
 * Builds a typed client-side API for corporations on top of untyped protocol delegates. Open
 * fetches one delegate per request from the protocol provider. Each public method serializes its
 * arguments with MessagePack, sends them, and hands the deserialized reply to the caller's
 * callback once it arrives. The delegate fields stay null until Open runs, so Open must be called
 * before any request method. A null callback is allowed: the request is still sent and the reply
 * is then dropped. The rally methods send nothing and call back at once.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic.Flights;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Protocol;
using Requests = SA.Shared.Protocol.ClientToGameProtocol;
using Rpc = SA.Shared.Protocol.Protocol.Corporation;

namespace SA.Shared.Client.Corporations
{
    /// <summary>
    /// Sends the corporation requests of the game protocol (Protocol.Corporation) and turns the
    /// replies into results: a VoidResult, a DataResult (error block, then data) or a plain list
    /// response.
    /// </summary>
    public sealed class CorporationCommander : ClientCommanderBase
    {
        /// <summary>
        /// One delegate per protocol request. Requests without parameters take only the reply
        /// handler, and the others take the serialized request first.
        /// </summary>
        private Rpc.ApplyToCorporation _applyToCorporation;
        private Rpc.CancelRequest _cancelRequest;
        private Rpc.CreateCorporation _createCorporation;
        private Rpc.FindCorporations _findCorporations;
        private Rpc.FindRecommendedCorporations _findRecommendedCorporations;
        private Rpc.GetApplicationRequests _getApplicationRequests;
        private Rpc.GetCorporationInfo _getCorporationInfo;
        private Rpc.GetCorporationMember _getCorporationMember;
        private Rpc.GetCorporationMembers _getCorporationMembers;
        private Rpc.GetOwnCorporationInfo _getOwnCorporationInfo;
        private Rpc.GetTopCorporations _getTopCorporations;
        private Rpc.KickFromCorporation _kickFromCorporation;
        private Rpc.LeaveCorporation _leaveCorporation;
        private Rpc.IsJoinOrCreateCorporationRewardReceived _isJoinOrCreateCorporationRewardReceived;
        private Rpc.ReplyToCorporationRequest _replyToCorporationRequest;
        private Rpc.EditCorporation _editCorporation;
        private Rpc.SetRank _setRank;
        private Rpc.RequestSalary _requestSalary;
        private Rpc.ValidateCorporationName _validateCorporationName;
        private Rpc.ValidateCorporationTag _validateCorporationTag;
        private Rpc.IncreaseEfficiencyTier _increaseEfficiencyTier;
        private Rpc.DecreaseEfficiencyTier _decreaseEfficiencyTier;
        private Rpc.AddNews _addNews;
        private Rpc.MarkNewsAsSeen _markNewsAsSeen;

        public CorporationCommander(IProtocolProvider protocol) : base(protocol)
        {
        }

        /// <summary>
        /// Fills every delegate field. Calling a request method before this runs invokes a null
        /// delegate and throws.
        /// </summary>
        public override void Open()
        {
            _applyToCorporation = Protocol.Get<Rpc.ApplyToCorporation>();
            _cancelRequest = Protocol.Get<Rpc.CancelRequest>();
            _createCorporation = Protocol.Get<Rpc.CreateCorporation>();
            _findCorporations = Protocol.Get<Rpc.FindCorporations>();
            _findRecommendedCorporations = Protocol.Get<Rpc.FindRecommendedCorporations>();
            _getApplicationRequests = Protocol.Get<Rpc.GetApplicationRequests>();
            _getCorporationInfo = Protocol.Get<Rpc.GetCorporationInfo>();
            _getCorporationMember = Protocol.Get<Rpc.GetCorporationMember>();
            _getCorporationMembers = Protocol.Get<Rpc.GetCorporationMembers>();
            _getOwnCorporationInfo = Protocol.Get<Rpc.GetOwnCorporationInfo>();
            _getTopCorporations = Protocol.Get<Rpc.GetTopCorporations>();
            _kickFromCorporation = Protocol.Get<Rpc.KickFromCorporation>();
            _leaveCorporation = Protocol.Get<Rpc.LeaveCorporation>();
            _isJoinOrCreateCorporationRewardReceived = Protocol.Get<Rpc.IsJoinOrCreateCorporationRewardReceived>();
            _replyToCorporationRequest = Protocol.Get<Rpc.ReplyToCorporationRequest>();
            _editCorporation = Protocol.Get<Rpc.EditCorporation>();
            _setRank = Protocol.Get<Rpc.SetRank>();
            _requestSalary = Protocol.Get<Rpc.RequestSalary>();
            _validateCorporationName = Protocol.Get<Rpc.ValidateCorporationName>();
            _validateCorporationTag = Protocol.Get<Rpc.ValidateCorporationTag>();
            _increaseEfficiencyTier = Protocol.Get<Rpc.IncreaseEfficiencyTier>();
            _decreaseEfficiencyTier = Protocol.Get<Rpc.DecreaseEfficiencyTier>();
            _addNews = Protocol.Get<Rpc.AddNews>();
            _markNewsAsSeen = Protocol.Get<Rpc.MarkNewsAsSeen>();
        }

        #region Membership

        /// <summary>
        /// The server answers with an ApplyToCorporationResponse wrapped in a DataResult. On
        /// success its inner Result is unwrapped. On failure, the error is cast into a DataResult
        /// of the target type, so the caller sees the same error code.
        /// </summary>
        public void ApplyToCorporation(int corporationId, DataResultCallback<CorporationApplicationResult> callback)
        {
            _applyToCorporation(new Requests.ApplyToCorporation {CorporationId = corporationId}.MessagePackSerialize(),
                reply =>
                {
                    var result = reply.MessagePackDeserializeDataResult<Requests.ApplyToCorporationResponse>();
                    callback?.Invoke(result.Success
                        ? DataResult<CorporationApplicationResult>.CreateSuccessData(result.Data.Result)
                        : (DataResult<CorporationApplicationResult>) result.Error);
                });
        }

        /// <summary>
        /// The reply carries the corporation's basic info, or an error.
        /// </summary>
        public void CancelRequest(int corporationId, DataResultCallback<BasicCorporationInfo> callback)
        {
            _cancelRequest(new Requests.CancelRequest {CorporationId = corporationId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<BasicCorporationInfo>()));
        }

        /// <summary>
        /// Takes no request payload, because the server acts on the sending user. The reply carries
        /// only success or an error.
        /// </summary>
        public void LeaveCorporation(VoidResultCallback callback)
        {
            _leaveCorporation(reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// The reply is a DataResult&lt;bool&gt;, so a failed lookup arrives as an error rather
        /// than as false.
        /// </summary>
        public void IsJoinOrCreateCorporationRewardReceived(DataResultCallback<bool> callback)
        {
            _isJoinOrCreateCorporationRewardReceived(reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<bool>()));
        }

        /// <summary>
        /// Has no payload and returns only success or an error. Any salary amount is not part of
        /// the reply.
        /// </summary>
        public void RequestSalary(VoidResultCallback callback)
        {
            _requestSalary(reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// Sends only the news id, and the reply carries success or an error.
        /// </summary>
        public void MarkNewsAsSeen(int newsId, VoidResultCallback callback)
        {
            _markNewsAsSeen(new Requests.MarkNewsAsSeen {NewsId = newsId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        #endregion

        #region Search

        /// <summary>
        /// Checks a proposed name before creation. The outcome arrives only as success or an error
        /// code in the VoidResult.
        /// </summary>
        public void ValidateCorporationName(string name, VoidResultCallback callback)
        {
            _validateCorporationName(new Requests.ValidateCorporationName {Name = name}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// Checks a proposed tag. This is handled the same way as the name check, through its own
        /// request.
        /// </summary>
        public void ValidateCorporationTag(string tag, VoidResultCallback callback)
        {
            _validateCorporationTag(new Requests.ValidateCorporationTag {Tag = tag}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// List replies carry no error block. The callback receives the Corporations list of the
        /// plain response, so a failure cannot be told apart from an empty page.
        /// </summary>
        public void GetTopCorporations(PageInfo pageInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            _getTopCorporations(new Requests.GetTopCorporations {Page = pageInfo}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<Requests.GetTopCorporationsResponse>().Corporations));
        }

        /// <summary>
        /// The search string and the page are sent together in one request. The reply is unpacked
        /// the same way as GetTopCorporations.
        /// </summary>
        public void FindCorporations(string searchString, PageInfo pageInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            _findCorporations(new Requests.FindCorporations {SearchInfo = searchString, Page = pageInfo}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<Requests.FindCorporationsResponse>().Corporations));
        }

        /// <summary>
        /// The search criteria travel as a whole RecommendedCorporationSearchInfo rather than as a
        /// string.
        /// </summary>
        public void FindRecommendedCorporations(RecommendedCorporationSearchInfo searchInfo, Action<IList<CorporationExtendedInfo>> callback)
        {
            _findRecommendedCorporations(new Requests.FindRecommendedCorporations {SearchInfo = searchInfo}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<Requests.FindRecommendedCorporationsResponse>().Corporations));
        }

        /// <summary>
        /// Returns a DataResult, so an unknown id arrives as an error rather than as null.
        /// </summary>
        public void GetCorporationInfo(int corporationId, DataResultCallback<CorporationExtendedInfo> callback)
        {
            _getCorporationInfo(new Requests.GetCorporationInfo {CorporationId = corporationId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<CorporationExtendedInfo>()));
        }

        #endregion

        #region Own corporation

        /// <summary>
        /// Has no payload: the server resolves the sending user's own corporation.
        /// </summary>
        public void GetOwnCorporationInfo(DataResultCallback<OwnCorporationExtendedInfo> callback)
        {
            _getOwnCorporationInfo(reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<OwnCorporationExtendedInfo>()));
        }

        /// <summary>
        /// The member list comes inside a GetCorporationMembersResponse. It is unwrapped on
        /// success, and an error is re-typed the same way as in ApplyToCorporation.
        /// </summary>
        public void GetCorporationMembers(DataResultCallback<IList<CorporationMemberInfo>> callback)
        {
            _getCorporationMembers(reply =>
            {
                var result = reply.MessagePackDeserializeDataResult<Requests.GetCorporationMembersResponse>();
                callback?.Invoke(result.Success
                    ? DataResult<IList<CorporationMemberInfo>>.CreateSuccessData(result.Data.Members)
                    : (DataResult<IList<CorporationMemberInfo>>) result.Error);
            });
        }

        /// <summary>
        /// Fetches a single member by user id, and the reply is a DataResult of that member.
        /// </summary>
        public void GetCorporationMember(int userId, DataResultCallback<CorporationMemberInfo> callback)
        {
            _getCorporationMember(new Requests.GetCorporationMember {UserId = userId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<CorporationMemberInfo>()));
        }

        #endregion

        #region Management

        /// <summary>
        /// On success, the reply carries the creation info of the new corporation.
        /// </summary>
        public void CreateCorporation(CorporationCreationModel creationModel, DataResultCallback<CorporationCreationInfo> callback)
        {
            _createCorporation(new Requests.CreateCorporation {CreationModel = creationModel}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<CorporationCreationInfo>()));
        }

        /// <summary>
        /// The whole edit model is sent in one request, and the reply carries only success or an
        /// error.
        /// </summary>
        public void EditCorporation(CorporationEditModel editModel, VoidResultCallback callback)
        {
            _editCorporation(new Requests.EditCorporation {EditModel = editModel}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// The pending requests come inside a GetApplicationRequestsResponse. Its Requests list is
        /// unwrapped on success, and an error is re-typed on failure.
        /// </summary>
        public void GetApplicationRequests(DataResultCallback<IList<FullCorporationApplicationRequest>> callback)
        {
            _getApplicationRequests(reply =>
            {
                var result = reply.MessagePackDeserializeDataResult<Requests.GetApplicationRequestsResponse>();
                callback?.Invoke(result.Success
                    ? DataResult<IList<FullCorporationApplicationRequest>>.CreateSuccessData(result.Data.Requests)
                    : (DataResult<IList<FullCorporationApplicationRequest>>) result.Error);
            });
        }

        /// <summary>
        /// A single call both approves and rejects a request, depending on isApproved.
        /// </summary>
        public void ReplyToCorporationRequest(int userId, bool isApproved, VoidResultCallback callback)
        {
            _replyToCorporationRequest(new Requests.ReplyToCorporationRequest {UserId = userId, IsApproved = isApproved}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// Sends only the user id of the member to remove.
        /// </summary>
        public void KickFromCorporation(int userId, VoidResultCallback callback)
        {
            _kickFromCorporation(new Requests.KickFromCorporation {UserId = userId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// The user id and the new rank are sent together, and the reply carries only success or an
        /// error.
        /// </summary>
        public void SetRank(int userId, CorporationRank rank, VoidResultCallback callback)
        {
            _setRank(new Requests.SetRank {UserId = userId, Rank = rank}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// The message text is sent as given.
        /// </summary>
        public void AddNews(string message, VoidResultCallback callback)
        {
            _addNews(new Requests.AddNews {Message = message}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserialize<VoidResult>()));
        }

        /// <summary>
        /// On success, the reply carries an int for the member's tier.
        /// </summary>
        public void IncreaseEfficiencyTier(int userId, DataResultCallback<int> callback)
        {
            _increaseEfficiencyTier(new Requests.IncreaseEfficiencyTier {UserId = userId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<int>()));
        }

        /// <summary>
        /// Mirrors IncreaseEfficiencyTier, using its own request.
        /// </summary>
        public void DecreaseEfficiencyTier(int userId, DataResultCallback<int> callback)
        {
            _decreaseEfficiencyTier(new Requests.DecreaseEfficiencyTier {UserId = userId}.MessagePackSerialize(),
                reply => callback?.Invoke(reply.MessagePackDeserializeDataResult<int>()));
        }

        #endregion

        #region Rallies

        /// <summary>
        /// The game protocol has no rally request, so the corporation's rallies are not known to
        /// the client: the list is empty and a single rally is not found.
        /// </summary>
        public void GetRallies(Action<IList<RallyInfo>> callback)
        {
            // The callback runs synchronously, before this method returns, with an empty array.
            callback?.Invoke(new RallyInfo[0]);
        }

        /// <summary>
        /// Always fails with Flight_NotFound and puts the rally id in the message. This happens
        /// synchronously, without any request.
        /// </summary>
        public void GetRally(Guid rallyId, DataResultCallback<RallyInfo> callback)
        {
            callback?.Invoke(DataResult<RallyInfo>.CreateFailedData(ErrorCode.Flight_NotFound, rallyId.ToString()));
        }

        #endregion
    }
}
