// Stand-in for the game's servers: the game session's corporation handlers (Protocol.Corporation)
// and the corporations of the stand-in's world, kept in memory. Creating, editing, applying,
// replying, kicking, leaving, news and ranks change the store; the queries answer from it. A
// change reaches the shared User of each member it concerns (through its CorporationEventProcessor)
// and, while they are online, their clients (the shared corporation reports and notices through
// SentNotice).
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Shared.Logic.Commands.Results;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Parameters;
using SA.Shared.Logic.Parameters.GameParameters;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.Reports;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Transferable;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Transferable.Notices.Abstract;
using SA.Shared.Logic.Transferable.Notices.Corporations;
using SA.Shared.Protocol;
using Requests = SA.Shared.Protocol.ClientToGameProtocol;
using ResultErrorCode = SA.Shared.Logic.Commands.Results.ErrorCode;
using GameToClientProtocol = SA.Shared.Protocol.GameToClientProtocol;

namespace StandInServer
{
    public sealed partial class Host
    {
        public CorporationStore Corporations { get; } = new CorporationStore();
    }

    /// <summary>
    /// One corporation: its info as members see it, its members and the open applications, both
    /// by user id.
    /// </summary>
    public sealed class StoredCorporation
    {
        public MemberCorporationInfo Info;
        public readonly Dictionary<int, CorporationMemberInfo> Members = new Dictionary<int, CorporationMemberInfo>();
        public readonly Dictionary<int, CorporationApplicationRequest> Requests = new Dictionary<int, CorporationApplicationRequest>();
    }

    /// <summary>
    /// The corporations of the world by id, and the game session of each user who has one open.
    /// </summary>
    public sealed class CorporationStore
    {
        private int _lastId;

        public Dictionary<int, StoredCorporation> ById { get; } = new Dictionary<int, StoredCorporation>();

        public Dictionary<int, GameSession> Sessions { get; } = new Dictionary<int, GameSession>();

        public int NextId()
        {
            return ++_lastId;
        }

        public StoredCorporation OfUser(int userId)
        {
            return ById.Values.FirstOrDefault(corporation => corporation.Members.ContainsKey(userId));
        }

        /// <summary>
        /// The leader may do everything, an admiral manages the corporation's info, its members and
        /// their tiers, a member nothing.
        /// </summary>
        public static CorporationPermissions PermissionsOf(CorporationRank rank)
        {
            switch (rank)
            {
                case CorporationRank.Leader:
                    return CorporationPermissions.ManageCorporationInfo | CorporationPermissions.ManageMembers |
                           CorporationPermissions.ManageEfficiencyTiers | CorporationPermissions.ManageExernalRelations |
                           CorporationPermissions.MemberInvite;
                case CorporationRank.Admiral:
                    return CorporationPermissions.ManageCorporationInfo | CorporationPermissions.ManageMembers |
                           CorporationPermissions.ManageEfficiencyTiers | CorporationPermissions.MemberInvite;
                default:
                    return CorporationPermissions.None;
            }
        }

        /// <summary>
        /// Leader above admiral above member.
        /// </summary>
        public static int Weight(CorporationRank rank)
        {
            switch (rank)
            {
                case CorporationRank.Leader:
                    return 3;
                case CorporationRank.Admiral:
                    return 2;
                case CorporationRank.Member:
                    return 1;
                default:
                    return 0;
            }
        }
    }

    public sealed partial class GameSession
    {
        private CorporationStore _corporations => _host.Corporations;

        partial void AddCorporationHandlers()
        {
            _communicator.Add(new Protocol.Corporation.GetOwnCorporationInfo(GetOwnCorporationInfo));
            _communicator.Add(new Protocol.Corporation.ValidateCorporationName(ValidateCorporationName));
            _communicator.Add(new Protocol.Corporation.ValidateCorporationTag(ValidateCorporationTag));
            _communicator.Add(new Protocol.Corporation.GetTopCorporations(GetTopCorporations));
            _communicator.Add(new Protocol.Corporation.FindCorporations(FindCorporations));
            _communicator.Add(new Protocol.Corporation.FindRecommendedCorporations(FindRecommendedCorporations));
            _communicator.Add(new Protocol.Corporation.GetCorporationInfo(GetCorporationInfo));
            _communicator.Add(new Protocol.Corporation.GetCorporationMembers(GetCorporationMembers));
            _communicator.Add(new Protocol.Corporation.GetCorporationMember(GetCorporationMember));
            _communicator.Add(new Protocol.Corporation.IsJoinOrCreateCorporationRewardReceived(IsJoinOrCreateCorporationRewardReceived));
            _communicator.Add(new Protocol.Corporation.CreateCorporation(CreateCorporation));
            _communicator.Add(new Protocol.Corporation.EditCorporation(EditCorporation));
            _communicator.Add(new Protocol.Corporation.ApplyToCorporation(ApplyToCorporation));
            _communicator.Add(new Protocol.Corporation.CancelRequest(CancelRequest));
            _communicator.Add(new Protocol.Corporation.GetApplicationRequests(GetApplicationRequests));
            _communicator.Add(new Protocol.Corporation.ReplyToCorporationRequest(ReplyToCorporationRequest));
            _communicator.Add(new Protocol.Corporation.LeaveCorporation(LeaveCorporation));
            _communicator.Add(new Protocol.Corporation.KickFromCorporation(KickFromCorporation));
            _communicator.Add(new Protocol.Corporation.SetRank(SetRank));
            _communicator.Add(new Protocol.Corporation.IncreaseEfficiencyTier(IncreaseEfficiencyTier));
            _communicator.Add(new Protocol.Corporation.DecreaseEfficiencyTier(DecreaseEfficiencyTier));
            _communicator.Add(new Protocol.Corporation.AddNews(AddNews));
            _communicator.Add(new Protocol.Corporation.MarkNewsAsSeen(MarkNewsAsSeen));
            _communicator.Add(new Protocol.Corporation.RequestSalary(RequestSalary));
        }

        #region Session and start data

        /// <summary>
        /// Pushes to a user go to the session that plays the user.
        /// </summary>
        private void TrackCorporationSession(Account previous)
        {
            if (previous != null && _corporations.Sessions.TryGetValue(previous.Id, out var session) && session == this)
                _corporations.Sessions.Remove(previous.Id);
            if (_account != null)
                _corporations.Sessions[_account.Id] = this;
        }

        /// <summary>
        /// The start data of the session's user with the user's corporation and open applications.
        /// </summary>
        private StartSessionData StartData()
        {
            var data = _account.StartSessionData(_world);
            data.CorporationData = CorporationDataOf(_account);
            return data;
        }

        private CorporationData CorporationDataOf(Account account)
        {
            var requests = _corporations.ById.Values
                .Where(c => c.Requests.ContainsKey(account.Id))
                .Select(c => c.Requests[account.Id])
                .ToArray();
            var corporation = _corporations.OfUser(account.Id);
            if (corporation == null)
                return new CorporationData(null, null, null, requests);
            var member = FullMember(corporation, corporation.Members[account.Id]);
            return new CorporationData(MemberInfo(corporation), new UserCorporationMemberInfo(member.Rank, member.Permissions), member, requests);
        }

        #endregion

        #region Queries

        private void GetOwnCorporationInfo(Action<byte[]> callback)
        {
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            var result = corporation == null
                ? DataResult<OwnCorporationExtendedInfo>.CreateFailedData(ResultErrorCode.Corporation_NotAMember)
                : DataResult<OwnCorporationExtendedInfo>.CreateSuccessData(new OwnCorporationExtendedInfo(
                    Stats(corporation), corporation.Members.Count, MemberInfo(corporation), new Dictionary<int, int>()));
            callback(result.MessagePackSerialize());
            Log.Write("game", "GetOwnCorporationInfo answered: " + (corporation != null ? "corporation " + corporation.Info.CorporationId : result.ErrorCode.ToString()));
        }

        private void ValidateCorporationName(byte[] data, Action<byte[]> callback)
        {
            var name = data.MessagePackDeserialize<Requests.ValidateCorporationName>().Name;
            var result = ValidateName(name, null);
            callback(result.MessagePackSerialize());
            Log.Write("game", "ValidateCorporationName '" + name + "': " + result.ErrorCode);
        }

        private void ValidateCorporationTag(byte[] data, Action<byte[]> callback)
        {
            var tag = data.MessagePackDeserialize<Requests.ValidateCorporationTag>().Tag;
            var result = ValidateTag(tag, null);
            callback(result.MessagePackSerialize());
            Log.Write("game", "ValidateCorporationTag '" + tag + "': " + result.ErrorCode);
        }

        private void GetTopCorporations(byte[] data, Action<byte[]> callback)
        {
            var page = data.MessagePackDeserialize<Requests.GetTopCorporations>().Page;
            var list = Page(Top(), page);
            callback(new Requests.GetTopCorporationsResponse { Corporations = list }.MessagePackSerialize());
            Log.Write("game", "GetTopCorporations(" + page.Skip + ", " + page.Take + ") answered: " + list.Count);
        }

        /// <summary>
        /// The corporations whose name or tag holds the search text, strongest first.
        /// </summary>
        private void FindCorporations(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<Requests.FindCorporations>();
            var text = request.SearchInfo ?? string.Empty;
            var found = Top().Where(c => Contains(c.Info.Name, text) || Contains(c.Info.Tag, text));
            var list = Page(found, request.Page);
            callback(new Requests.FindCorporationsResponse { Corporations = list }.MessagePackSerialize());
            Log.Write("game", "FindCorporations '" + text + "' answered: " + list.Count);
        }

        /// <summary>
        /// The corporations that the user could join now: of the asked region (any for All or
        /// none), not full, and with a minimum power the user reaches; strongest first.
        /// </summary>
        private void FindRecommendedCorporations(byte[] data, Action<byte[]> callback)
        {
            var info = data.MessagePackDeserialize<Requests.FindRecommendedCorporations>().SearchInfo;
            var anyRegion = info.RegionCode == Regions.All || info.RegionCode == Regions.RegionNone;
            var own = _account != null ? _corporations.OfUser(_account.Id) : null;
            var list = _corporations.ById.Values
                .Where(c => c != own)
                .Where(c => anyRegion || c.Info.RegionCode == info.RegionCode || c.Info.RegionCode == Regions.RegionInternational)
                .Where(c => c.Info.MinPower <= info.UserPower && c.Members.Count < GameParams.Instance.CorporationMaxSize)
                .OrderByDescending(Power)
                .Select(Extended)
                .ToList();
            callback(new Requests.FindRecommendedCorporationsResponse { Corporations = list }.MessagePackSerialize());
            Log.Write("game", "FindRecommendedCorporations(" + info.RegionCode + ", " + info.UserPower + ") answered: " + list.Count);
        }

        private void GetCorporationInfo(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<Requests.GetCorporationInfo>().CorporationId;
            var result = _corporations.ById.TryGetValue(id, out var corporation)
                ? DataResult<CorporationExtendedInfo>.CreateSuccessData(Extended(corporation))
                : DataResult<CorporationExtendedInfo>.CreateFailedData(ResultErrorCode.Corporation_CorporationNotFound);
            callback(result.MessagePackSerialize());
            Log.Write("game", "GetCorporationInfo " + id + ": " + result.ErrorCode);
        }

        private void GetCorporationMembers(Action<byte[]> callback)
        {
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            var result = corporation == null
                ? DataResult<Requests.GetCorporationMembersResponse>.CreateFailedData(ResultErrorCode.Corporation_NotAMember)
                : DataResult<Requests.GetCorporationMembersResponse>.CreateSuccessData(new Requests.GetCorporationMembersResponse
                {
                    Members = corporation.Members.Values.Select(member => FullMember(corporation, member)).ToList()
                });
            callback(result.MessagePackSerialize());
            Log.Write("game", "GetCorporationMembers answered: " + (corporation != null ? corporation.Members.Count + " members" : result.ErrorCode.ToString()));
        }

        private void GetCorporationMember(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<Requests.GetCorporationMember>().UserId;
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            DataResult<CorporationMemberInfo> result;
            if (corporation == null)
                result = DataResult<CorporationMemberInfo>.CreateFailedData(ResultErrorCode.Corporation_NotAMember);
            else if (!corporation.Members.TryGetValue(userId, out var member))
                result = DataResult<CorporationMemberInfo>.CreateFailedData(ResultErrorCode.Corporation_MemberNotFound);
            else
                result = DataResult<CorporationMemberInfo>.CreateSuccessData(FullMember(corporation, member));
            callback(result.MessagePackSerialize());
            Log.Write("game", "GetCorporationMember " + userId + ": " + result.ErrorCode);
        }

        /// <summary>
        /// Set by the shared quest that gives the join-or-create reward.
        /// </summary>
        private void IsJoinOrCreateCorporationRewardReceived(Action<byte[]> callback)
        {
            var user = _account?.GetUser(_world);
            var result = user == null
                ? DataResult<bool>.CreateFailedData(ResultErrorCode.None, "Not verified")
                : DataResult<bool>.CreateSuccessData(user.Corporations.IsJoinOrCreateRewardReceived);
            callback(result.MessagePackSerialize());
            Log.Write("game", "IsJoinOrCreateCorporationRewardReceived answered: " + (user != null ? result.Data.ToString() : "not verified"));
        }

        private void GetApplicationRequests(Action<byte[]> callback)
        {
            var check = Manager(CorporationPermissions.ManageMembers, out var corporation, out _);
            var result = check.Failure
                ? DataResult<Requests.GetApplicationRequestsResponse>.CreateFailedData(check.ErrorCode)
                : DataResult<Requests.GetApplicationRequestsResponse>.CreateSuccessData(new Requests.GetApplicationRequestsResponse
                {
                    Requests = corporation.Requests.Values.Select(request =>
                    {
                        var applicant = AccountById(request.UserId);
                        return new FullCorporationApplicationRequest
                        {
                            UserId = request.UserId,
                            CorporationId = request.CorporationId,
                            TimeApplied = request.TimeApplied,
                            UserName = applicant?.Name,
                            UserPower = PowerOf(applicant),
                            ContactId = ContactIdOf(applicant),
                        };
                    }).ToList()
                });
            callback(result.MessagePackSerialize());
            Log.Write("game", "GetApplicationRequests answered: " + (check.Success ? corporation.Requests.Count + " requests" : check.ErrorCode.ToString()));
        }

        #endregion

        #region Membership

        private void CreateCorporation(byte[] data, Action<byte[]> callback)
        {
            var model = data.MessagePackDeserialize<Requests.CreateCorporation>().CreationModel;
            DataResult<CorporationCreationInfo> result;
            var user = _account?.GetUser(_world);
            VoidResult check;
            if (user == null)
                check = VoidResult.CreateFailed(ResultErrorCode.None, "Not verified");
            else if (model == null)
                check = ResultErrorCode.Corporation_NullArguments;
            else if (_corporations.OfUser(_account.Id) != null)
                check = ResultErrorCode.Corporation_AlreadyAMember;
            else
                check = ValidateName(model.Name, null);
            if (check.Success)
                check = ValidateTag(model.Tag, null);

            if (check.Failure)
            {
                result = DataResult<CorporationCreationInfo>.CreateFailedData(check.ErrorCode, check.Message);
            }
            else
            {
                var now = DateTime.UtcNow;
                var corporation = new StoredCorporation
                {
                    Info = new MemberCorporationInfo
                    {
                        CorporationId = _corporations.NextId(),
                        LeaderId = _account.Id,
                        News = new CorporationNewsInfo { History = new List<CorporationNewsEntryInfo>(), NextId = 1 },
                        Assets = new CorporationAssetsInfo { LastSalaryTime = now, NextSalaryTime = now },
                    }
                };
                Apply(corporation.Info, model);
                _corporations.ById[corporation.Info.CorporationId] = corporation;
                var member = AddMember(corporation, _account, CorporationRank.Leader, now);
                // The creator's client takes the corporation from this answer.
                result = DataResult<CorporationCreationInfo>.CreateSuccessData(new CorporationCreationInfo(MemberInfo(corporation), FullMember(corporation, member)));
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "CreateCorporation '" + model?.Name + "' [" + model?.Tag + "] " + model?.RegionCode + ", min power " + model?.MinPower + FlagText(model) + ": " + result.ErrorCode +
                      (result.Success ? " id " + result.Data.MemberCorporationInfo.CorporationId : ""));
        }

        private void EditCorporation(byte[] data, Action<byte[]> callback)
        {
            var model = data.MessagePackDeserialize<Requests.EditCorporation>().EditModel;
            var check = Manager(CorporationPermissions.ManageCorporationInfo, out var corporation, out _);
            if (check.Success && model == null)
                check = ResultErrorCode.Corporation_NullArguments;
            if (check.Success)
                check = ValidateName(model.Name, corporation);
            if (check.Success)
                check = ValidateTag(model.Tag, corporation);
            if (check.Success)
            {
                Apply(corporation.Info, model);
                var info = MemberInfo(corporation);
                foreach (var account in MembersOf(corporation))
                {
                    account.Planet.UpdateCorporationInfo(info);
                    account.Planet.DynamicTimeStamp = DateTime.UtcNow;
                    OnUser(account, user => user.CorporationEventProcessor.OnCorporationEdited(MemberInfo(corporation)));
                    Push(account, new MemberEditedCorporationNotice(MemberInfo(corporation), DateTime.UtcNow));
                    _host.Messenger?.CorpTagChanged(ContactIdOf(account));
                }
            }
            callback(check.MessagePackSerialize());
            Log.Write("game", "EditCorporation " + corporation?.Info.CorporationId + " '" + model?.Name + "' [" + model?.Tag + "] " + model?.RegionCode + ", min power " + model?.MinPower + FlagText(model) + ": " + check.ErrorCode);
        }

        /// <summary>
        /// A corporation that requires approval keeps the application; any other takes the user
        /// in at once, and the user's client hears of it through the joined report.
        /// </summary>
        private void ApplyToCorporation(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<Requests.ApplyToCorporation>().CorporationId;
            DataResult<Requests.ApplyToCorporationResponse> result;
            StoredCorporation corporation = null;
            CorporationMemberInfo joined = null;
            var user = _account?.GetUser(_world);
            if (user == null)
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.None, "Not verified");
            else if (_corporations.OfUser(_account.Id) != null)
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.Corporation_AlreadyInAnotherCorporation);
            else if (!_corporations.ById.TryGetValue(id, out corporation))
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.Corporation_CorporationNotFound);
            else if (corporation.Requests.ContainsKey(_account.Id))
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.Corporation_RequestAlreadyPending);
            else if (PowerOf(_account) < corporation.Info.MinPower)
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.Corporation_PowerLimitNotMet);
            else if (corporation.Members.Count >= GameParams.Instance.CorporationMaxSize)
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateFailedData(ResultErrorCode.Corporation_MembersLimit);
            else if (corporation.Info.RequiresRequestApproval)
            {
                var request = new CorporationApplicationRequest(_account.Id, id, DateTime.UtcNow);
                corporation.Requests[_account.Id] = request;
                user.CorporationEventProcessor.OnRequestCreated(request);
                _account.Save();
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateSuccessData(new Requests.ApplyToCorporationResponse { Result = new CorporationApplicationResult(request) });
            }
            else
            {
                result = DataResult<Requests.ApplyToCorporationResponse>.CreateSuccessData(new Requests.ApplyToCorporationResponse { Result = new CorporationApplicationResult(null) });
                joined = AddMember(corporation, _account, CorporationRank.Member, DateTime.UtcNow);
            }
            callback(result.MessagePackSerialize());
            if (joined != null)
                AnnounceJoined(corporation, _account, joined);
            Log.Write("game", "ApplyToCorporation " + id + ": " + result.ErrorCode +
                      (result.Success ? (joined != null ? " (joined)" : " (awaits approval)") : ""));
        }

        private void CancelRequest(byte[] data, Action<byte[]> callback)
        {
            var id = data.MessagePackDeserialize<Requests.CancelRequest>().CorporationId;
            DataResult<BasicCorporationInfo> result;
            if (_account == null)
                result = DataResult<BasicCorporationInfo>.CreateFailedData(ResultErrorCode.None, "Not verified");
            else if (!_corporations.ById.TryGetValue(id, out var corporation))
                result = DataResult<BasicCorporationInfo>.CreateFailedData(ResultErrorCode.Corporation_CorporationNotFound);
            else if (!corporation.Requests.Remove(_account.Id))
                result = DataResult<BasicCorporationInfo>.CreateFailedData(ResultErrorCode.Corporation_RequestNotFound);
            else
            {
                var basic = new BasicCorporationInfo(corporation.Info);
                // The applicant's client removes the request itself once this answer comes.
                OnUser(_account, user => user.Corporations.RemoveApplicationRequest(id));
                foreach (var manager in MembersOf(corporation, CorporationPermissions.ManageMembers))
                    Push(manager, new CorporationRequestCanceledNotice(_account.Id, _account.Name));
                result = DataResult<BasicCorporationInfo>.CreateSuccessData(basic);
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "CancelRequest " + id + ": " + result.ErrorCode);
        }

        private void ReplyToCorporationRequest(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<Requests.ReplyToCorporationRequest>();
            var check = Manager(CorporationPermissions.ManageMembers, out var corporation, out _);
            var applicant = AccountById(request.UserId);
            CorporationMemberInfo joined = null;
            if (check.Success && (!corporation.Requests.ContainsKey(request.UserId) || applicant == null))
                check = ResultErrorCode.Corporation_RequestNotFound;
            if (check.Success && request.IsApproved)
            {
                if (_corporations.OfUser(request.UserId) != null)
                {
                    corporation.Requests.Remove(request.UserId);
                    check = ResultErrorCode.Corporation_AlreadyInAnotherCorporation;
                }
                else if (corporation.Members.Count >= GameParams.Instance.CorporationMaxSize)
                {
                    check = ResultErrorCode.Corporation_MembersLimit;
                }
                else
                {
                    joined = AddMember(corporation, applicant, CorporationRank.Member, DateTime.UtcNow);
                }
            }
            else if (check.Success)
            {
                Refuse(corporation, applicant);
            }
            callback(check.MessagePackSerialize());
            if (joined != null)
            {
                Deliver(applicant, new CorporationRequestApprovedReport(MemberInfo(corporation)));
                AnnounceJoined(corporation, applicant, joined);
            }
            Log.Write("game", "ReplyToCorporationRequest " + request.UserId + (request.IsApproved ? " approved: " : " refused: ") + check.ErrorCode);
        }

        /// <summary>
        /// The leader leaves last; the corporation ends with its last member.
        /// </summary>
        private void LeaveCorporation(Action<byte[]> callback)
        {
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            VoidResult result;
            if (corporation == null)
                result = ResultErrorCode.Corporation_NotAMember;
            else if (corporation.Info.LeaderId == _account.Id && corporation.Members.Count > 1)
                result = ResultErrorCode.Corporation_MustAssignNewLeader;
            else
            {
                RemoveMember(corporation, _account, CorporationMemberRemovalReason.Leave, CorporationMemberRemovalReason.CorporationLeft);
                result = VoidResult.CreateSuccess();
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "LeaveCorporation " + corporation?.Info.CorporationId + ": " + result.ErrorCode);
        }

        /// <summary>
        /// A manager removes a member of lower rank than their own.
        /// </summary>
        private void KickFromCorporation(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<Requests.KickFromCorporation>().UserId;
            var check = Manager(CorporationPermissions.ManageMembers, out var corporation, out var initiator);
            CorporationMemberInfo target = null;
            if (check.Success && userId == _account.Id)
                check = ResultErrorCode.Corporation_SelfKickNotAllowed;
            else if (check.Success && !corporation.Members.TryGetValue(userId, out target))
                check = ResultErrorCode.Corporation_MemberNotFound;
            else if (check.Success && CorporationStore.Weight(target.Rank) >= CorporationStore.Weight(initiator.Rank))
                check = ResultErrorCode.Corporation_Unauthorized;
            if (check.Success)
                RemoveMember(corporation, AccountById(userId), CorporationMemberRemovalReason.Kicked, CorporationMemberRemovalReason.Banned);
            callback(check.MessagePackSerialize());
            Log.Write("game", "KickFromCorporation " + userId + ": " + check.ErrorCode);
        }

        /// <summary>
        /// A manager sets ranks below their own; the leader hands over leadership by making
        /// another member leader and becomes an admiral.
        /// </summary>
        private void SetRank(byte[] data, Action<byte[]> callback)
        {
            var request = data.MessagePackDeserialize<Requests.SetRank>();
            var check = Manager(CorporationPermissions.ManageMembers, out var corporation, out var initiator);
            CorporationMemberInfo target = null;
            if (check.Success && !corporation.Members.TryGetValue(request.UserId, out target))
                check = ResultErrorCode.Corporation_MemberNotFound;
            else if (check.Success && target.Rank == request.Rank)
                check = ResultErrorCode.Corporation_RankAlreadySet;
            else if (check.Success && (request.UserId == _account.Id || request.Rank == CorporationRank.None ||
                                       CorporationStore.Weight(target.Rank) >= CorporationStore.Weight(initiator.Rank) ||
                                       (CorporationStore.Weight(request.Rank) >= CorporationStore.Weight(initiator.Rank) && initiator.Rank != CorporationRank.Leader)))
                check = ResultErrorCode.Corporation_Unauthorized;
            if (check.Success)
            {
                SetMemberRank(target, request.Rank);
                if (request.Rank == CorporationRank.Leader)
                {
                    SetMemberRank(initiator, CorporationRank.Admiral);
                    corporation.Info.LeaderId = target.UserId;
                    foreach (var account in MembersOf(corporation))
                    {
                        OnUser(account, user => user.CorporationEventProcessor.OnLeaderChanged(target.UserId));
                        Deliver(account, new CorporationLeaderChangedReport(target.UserId));
                    }
                }
            }
            callback(check.MessagePackSerialize());
            Log.Write("game", "SetRank " + request.UserId + " " + request.Rank + ": " + check.ErrorCode);
        }

        private void IncreaseEfficiencyTier(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<Requests.IncreaseEfficiencyTier>().UserId;
            callback(ChangeTier(userId, +1).MessagePackSerialize());
        }

        private void DecreaseEfficiencyTier(byte[] data, Action<byte[]> callback)
        {
            var userId = data.MessagePackDeserialize<Requests.DecreaseEfficiencyTier>().UserId;
            callback(ChangeTier(userId, -1).MessagePackSerialize());
        }

        /// <summary>
        /// The tiers and the efficiency each needs are GameParams' CorporationMembersTiers; the
        /// answer is the member's new tier.
        /// </summary>
        private DataResult<int> ChangeTier(int userId, int step)
        {
            var check = Manager(CorporationPermissions.ManageEfficiencyTiers, out var corporation, out _);
            CorporationMemberInfo target = null;
            var next = 0;
            if (check.Success && userId == _account.Id)
                check = ResultErrorCode.Corporation_CannotChangeOwnTier;
            else if (check.Success && !corporation.Members.TryGetValue(userId, out target))
                check = ResultErrorCode.Corporation_MemberNotFound;
            if (check.Success)
            {
                next = target.EfficiencyTier + step;
                var tiers = GameParams.Instance.CorporationMembersTiers ?? new Dictionary<int, long>();
                if (next > GameParams.Instance.GetMaxCorporationEfficiencyTier())
                    check = ResultErrorCode.Corporation_TierOverMaxLimit;
                else if (next < GameParams.Instance.GetMinCorporationEfficiencyTier())
                    check = ResultErrorCode.Corporation_TierOverMinLimit;
                else if (step > 0 && tiers.TryGetValue(next, out var needed) && target.Efficiency < needed)
                    check = ResultErrorCode.Corporation_NotEnoughEfficiency;
                else
                    target.EfficiencyTier = next;
            }
            Log.Write("game", (step > 0 ? "IncreaseEfficiencyTier " : "DecreaseEfficiencyTier ") + userId + ": " + check.ErrorCode + (check.Success ? " tier " + next : ""));
            return check.Success ? DataResult<int>.CreateSuccessData(next) : DataResult<int>.CreateFailedData(check.ErrorCode);
        }

        /// <summary>
        /// The news goes to the corporation's feed (the former one into its history) and to every
        /// member's client.
        /// </summary>
        private void AddNews(byte[] data, Action<byte[]> callback)
        {
            var message = data.MessagePackDeserialize<Requests.AddNews>().Message;
            var check = Manager(CorporationPermissions.ManageMembers, out var corporation, out var author);
            if (check.Success && message == null)
                check = ResultErrorCode.Corporation_NullArguments;
            if (check.Success)
            {
                var news = corporation.Info.News;
                var entry = new CorporationNewsEntryInfo { Message = message, Time = DateTime.UtcNow, AuthorUserId = _account.Id, Id = news.NextId++ };
                if (news.Actual != null)
                    news.History.Add(news.Actual);
                news.Actual = entry;
                author.LastSeenNewsId = Math.Max(author.LastSeenNewsId, entry.Id);
                foreach (var account in MembersOf(corporation))
                    Push(account, new CorporationNewsAddedNotice(entry));
            }
            callback(check.MessagePackSerialize());
            Log.Write("game", "AddNews: " + check.ErrorCode);
        }

        private void MarkNewsAsSeen(byte[] data, Action<byte[]> callback)
        {
            var newsId = data.MessagePackDeserialize<Requests.MarkNewsAsSeen>().NewsId;
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            VoidResult result;
            if (corporation == null)
            {
                result = ResultErrorCode.Corporation_NotAMember;
            }
            else
            {
                var member = corporation.Members[_account.Id];
                member.LastSeenNewsId = Math.Max(member.LastSeenNewsId, Math.Min(newsId, corporation.Info.News.NextId - 1));
                result = VoidResult.CreateSuccess();
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "MarkNewsAsSeen " + newsId + ": " + result.ErrorCode);
        }

        /// <summary>
        /// The member takes the salary that is ready (the shared CorporationModule credits it as
        /// free premium); the member's client hears of it through the salary notice.
        /// </summary>
        private void RequestSalary(Action<byte[]> callback)
        {
            var corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            var user = _account?.GetUser(_world);
            VoidResult result;
            if (corporation == null || user == null)
            {
                result = ResultErrorCode.Corporation_NotAMember;
            }
            else
            {
                var member = corporation.Members[_account.Id];
                if (member.AvailableSalary <= 0)
                {
                    result = ResultErrorCode.Corporation_CannotClaimSalary;
                }
                else
                {
                    var salary = member.AvailableSalary;
                    var now = DateTime.UtcNow;
                    member.AvailableSalary = 0;
                    user.CorporationEventProcessor.OnMemberSalaryTaken(salary, now);
                    _account.Save();
                    Push(_account, new CorporationSalaryReceivedNotice(salary, now));
                    result = VoidResult.CreateSuccess();
                }
            }
            callback(result.MessagePackSerialize());
            Log.Write("game", "RequestSalary: " + result.ErrorCode);
        }

        #endregion

        #region Store changes

        private CorporationMemberInfo AddMember(StoredCorporation corporation, Account account, CorporationRank rank, DateTime now)
        {
            var member = new CorporationMemberInfo
            {
                UserId = account.Id,
                UserName = account.Name,
                Rank = rank,
                TimeJoined = now,
                EfficiencyTier = GameParams.Instance.GetMinCorporationEfficiencyTier(),
                LastSeenNewsId = corporation.Info.News.Actual?.Id ?? 0,
                Permissions = CorporationStore.PermissionsOf(rank),
                LastOnline = now,
            };
            corporation.Members[account.Id] = member;
            // The members talk in the corporation's own messenger group.
            corporation.Info.MessengerGroupId = _host.Messenger?.JoinGroup(corporation.Info.MessengerGroupId,
                "[" + corporation.Info.Tag + "] " + corporation.Info.Name, ContactIdOf(account)) ?? 0;
            _host.Messenger?.CorpTagChanged(ContactIdOf(account));
            // A member holds no applications.
            foreach (var other in _corporations.ById.Values)
                other.Requests.Remove(account.Id);
            var info = MemberInfo(corporation);
            account.Planet.UpdateCorporationInfo(info);
            account.Planet.DynamicTimeStamp = now;
            OnUser(account, user => user.CorporationEventProcessor.OnCorporationJoined(info, FullMember(corporation, member)));
            return member;
        }

        /// <summary>
        /// The new member's client joins through the joined report; the others hear of the new
        /// member.
        /// </summary>
        private void AnnounceJoined(StoredCorporation corporation, Account account, CorporationMemberInfo member)
        {
            Deliver(account, new CorporationJoinedReport(MemberInfo(corporation), FullMember(corporation, member)));
            foreach (var other in MembersOf(corporation).Where(a => a != account))
                Push(other, new MemberJoinedTheCorporationNotice(account.Id, account.Name));
        }

        private void RemoveMember(StoredCorporation corporation, Account account, CorporationMemberRemovalReason reason, CorporationMemberRemovalReason othersReason)
        {
            var basic = new BasicCorporationInfo(corporation.Info);
            corporation.Members.Remove(account.Id);
            _host.Messenger?.LeaveGroup(corporation.Info.MessengerGroupId, ContactIdOf(account));
            _host.Messenger?.CorpTagChanged(ContactIdOf(account));
            account.Planet.UpdateCorporationInfo(null);
            account.Planet.DynamicTimeStamp = DateTime.UtcNow;
            OnUser(account, user => user.CorporationEventProcessor.OnRemovedFromCorporation(basic, reason));
            Deliver(account, new RemovedFromCorporationReport { CorporationInfo = basic, Reason = reason });
            foreach (var other in MembersOf(corporation))
                Push(other, new MemberLeftTheCorporationNotice(account.Id, account.Name, othersReason));

            if (corporation.Members.Count == 0)
            {
                // The applications to a corporation that has ended are refused.
                foreach (var applicant in corporation.Requests.Keys.ToList().Select(AccountById).Where(a => a != null))
                    Refuse(corporation, applicant);
                _corporations.ById.Remove(corporation.Info.CorporationId);
                Log.Write("game", "corporation " + corporation.Info.CorporationId + " ended");
            }
        }

        private void Refuse(StoredCorporation corporation, Account applicant)
        {
            corporation.Requests.Remove(applicant.Id);
            var basic = new BasicCorporationInfo(corporation.Info);
            OnUser(applicant, user => user.CorporationEventProcessor.OnRequestRefused(basic));
            Deliver(applicant, new CorporationRequestRefusedReport(basic));
        }

        private static void SetMemberRank(CorporationMemberInfo member, CorporationRank rank)
        {
            member.Rank = rank;
            member.Permissions = CorporationStore.PermissionsOf(rank);
        }

        private static void Apply(MemberCorporationInfo info, CorporationEditModel model)
        {
            info.Name = model.Name.Trim();
            info.Tag = model.Tag.Trim();
            info.Description = model.Description;
            info.Bulletin = model.Bulletin;
            info.MinPower = model.MinPower;
            info.RequiresRequestApproval = model.RequiresRequestApproval;
            info.RegionCode = model.RegionCode;
            info.Flag = model.Flag;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The session's user's corporation and membership, when the user has the permissions.
        /// </summary>
        private VoidResult Manager(CorporationPermissions permissions, out StoredCorporation corporation, out CorporationMemberInfo member)
        {
            member = null;
            corporation = _account != null ? _corporations.OfUser(_account.Id) : null;
            if (corporation == null)
                return ResultErrorCode.Corporation_NotAMember;
            member = corporation.Members[_account.Id];
            member.LastOnline = DateTime.UtcNow;
            return member.Permissions.HasPermissions(permissions) ? VoidResult.CreateSuccess() : ResultErrorCode.Corporation_Unauthorized;
        }

        /// <summary>
        /// Not empty and not taken by another corporation (letter case aside).
        /// </summary>
        private VoidResult ValidateName(string name, StoredCorporation own)
        {
            if (string.IsNullOrWhiteSpace(name))
                return ResultErrorCode.Corporation_NameEmpty;
            return _corporations.ById.Values.Any(c => c != own && string.Equals(c.Info.Name, name.Trim(), StringComparison.OrdinalIgnoreCase))
                ? ResultErrorCode.Corporation_NameTaken
                : VoidResult.CreateSuccess();
        }

        private VoidResult ValidateTag(string tag, StoredCorporation own)
        {
            if (string.IsNullOrWhiteSpace(tag))
                return ResultErrorCode.Corporation_TagEmpty;
            return _corporations.ById.Values.Any(c => c != own && string.Equals(c.Info.Tag, tag.Trim(), StringComparison.OrdinalIgnoreCase))
                ? ResultErrorCode.Corporation_TagTaken
                : VoidResult.CreateSuccess();
        }

        private IEnumerable<Account> MembersOf(StoredCorporation corporation, CorporationPermissions permissions = CorporationPermissions.None)
        {
            return corporation.Members.Values
                .Where(member => member.Permissions.HasPermissions(permissions))
                .Select(member => AccountById(member.UserId))
                .Where(account => account != null)
                .ToList();
        }

        private long PowerOf(Account account)
        {
            return account?.GetUser(_world)?.Power ?? 0;
        }

        private long Power(StoredCorporation corporation)
        {
            return corporation.Members.Keys.Sum(id => PowerOf(AccountById(id)));
        }

        /// <summary>
        /// The corporations, strongest first.
        /// </summary>
        private IEnumerable<StoredCorporation> Top()
        {
            return _corporations.ById.Values.OrderByDescending(Power).ThenBy(c => c.Info.CorporationId);
        }

        private IList<CorporationExtendedInfo> Page(IEnumerable<StoredCorporation> corporations, PageInfo page)
        {
            var skipped = corporations.Skip(Math.Max(0, page.Skip));
            return (page.Take > 0 ? skipped.Take(page.Take) : skipped).Select(Extended).ToList();
        }

        /// <summary>
        /// The flag of a creation or edit for the log: its colour, then each layer's atlas cell and colour.
        /// </summary>
        private static string FlagText(CorporationEditModel model)
        {
            string Colour(SharedColor c) => c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
            var flag = model?.Flag ?? default(CorporationFlag);
            return ", flag " + Colour(flag.Color) + " emblem " + flag.Foreground.OffsetX + "," + flag.Foreground.OffsetY + " " + Colour(flag.Foreground.Color) +
                   " back " + flag.Background.OffsetX + "," + flag.Background.OffsetY + " " + Colour(flag.Background.Color);
        }

        private static bool Contains(string value, string text)
        {
            return value != null && value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Power is the members' power together, rank the place among the corporations by power
        /// (from 1), and the online share the percentage of members now in the game.
        /// </summary>
        private CorporationStatsInfo Stats(StoredCorporation corporation)
        {
            var rank = Top().ToList().IndexOf(corporation) + 1;
            var online = MembersOf(corporation).Count(account => account.Ready);
            var percent = corporation.Members.Count > 0 ? 100.0 * online / corporation.Members.Count : 0;
            return new CorporationStatsInfo(corporation.Info.CorporationId, Power(corporation), rank, percent);
        }

        private CorporationExtendedInfo Extended(StoredCorporation corporation)
        {
            var info = new CorporationInfo(MemberInfo(corporation));
            return new CorporationExtendedInfo(Stats(corporation), corporation.Members.Count, info);
        }

        /// <summary>
        /// A copy of the corporation as members see it, in the corporation league of its power.
        /// </summary>
        private MemberCorporationInfo MemberInfo(StoredCorporation corporation)
        {
            var power = Power(corporation);
            var leagues = LeaguesParams.Instance?.CorporationLeagues;
            var league = leagues?.FirstOrDefault(l => power >= l.MinPower && (l.MaxPower <= 0 || power <= l.MaxPower)) ?? leagues?.FirstOrDefault();
            corporation.Info.LeagueId = league?.Id ?? 0;
            return new MemberCorporationInfo(corporation.Info);
        }

        /// <summary>
        /// The stored membership with what the member's user and planet tell now.
        /// </summary>
        private CorporationMemberInfo FullMember(StoredCorporation corporation, CorporationMemberInfo member)
        {
            var account = AccountById(member.UserId);
            var user = account?.GetUser(_world);
            if (account != null && account.Ready)
                member.LastOnline = DateTime.UtcNow;
            if (account != null)
            {
                member.UserName = account.Name;
                member.Power = user?.Power ?? 0;
                member.MccLevel = user?.Level ?? account.Planet.MccLevel;
                member.ContactId = ContactIdOf(account);
                member.PlanetId = account.Planet.Id;
                member.AvatarUrl = account.Info.SystemModule.AvatarUrl;
            }
            member.CanRequestSalary = member.AvailableSalary > 0;
            return member;
        }

        /// <summary>
        /// A change of the corporation on the member's shared User on the stand-in, kept with the
        /// account's state.
        /// </summary>
        private void OnUser(Account account, Action<User> change)
        {
            var user = account?.GetUser(_world);
            if (user == null)
                return;
            try
            {
                change(user);
                account.Save();
            }
            catch (Exception e)
            {
                Log.Write("game", "corporation change of user " + account.Id + ": " + e);
            }
        }

        /// <summary>
        /// To the user's client, while the user plays.
        /// </summary>
        private void Push(Account account, Notice notice)
        {
            var session = account == null ? null : SessionOf(account);
            if (session == null)
                return;
            try
            {
                session.PushNotice(notice);
                Log.Write("game", notice.GetType().Name + " to user " + account.Id);
            }
            catch (Exception e)
            {
                Log.Write("game", notice.GetType().Name + " to user " + account.Id + ": " + e.Message);
            }
        }

        #endregion
    }
}
