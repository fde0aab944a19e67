/*
 * Holds the user's corporation state: current membership, application requests keyed by
 * corporation id, and the history of past memberships. Current membership lives in a
 * UserCorporationInfo that join, edit, leader change and leave each replace with a new object. The
 * module is built from CorporationData plus saved UserInfo, but ToInfo writes back only the reward
 * flag and the history. Membership means a nonzero CorporationId. Leaving appends a history entry,
 * resets the info and raises CorporationLeft.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SA.Common.SharedProviders;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Storable.UserLogic;
using SA.Shared.Logic.Transferable.Corporations;
using SA.Shared.Logic.Utilities;

namespace SA.Shared.Logic.Modules.UserLogic.Corporations
{
	public class CorporationModule : BaseUserModule, IBasicCorporationInfo, IPublicCorporationInfo
	{
		private readonly List<HistoricalCorporationInfo> _corporationHistory = new List<HistoricalCorporationInfo>();
		/// <summary>
		/// Keyed by corporation id, so there is at most one request per corporation.
		/// </summary>
		private readonly Dictionary<int, CorporationApplicationRequest> _applicationRequests = new Dictionary<int, CorporationApplicationRequest>();

        public CorporationModule(User user, UserInfo info, CorporationData corporationData): base(user, info)
        {
            _user = user;
            IBasicCorporationInfo basicCorporationInfo = null;
            UserCorporationMemberInfo memberInfo = null;
            DateTime? fullMemberInfoTimeJoined = null;

            // Each part of corporationData is optional; missing parts fall back to defaults when
            // CorporationInfo is built below.
            if (corporationData != null)
            {
                if (corporationData.CorporationInfo != null)
                {
                    basicCorporationInfo = corporationData.CorporationInfo;
                }

                if (corporationData.MemberInfo != null)
                {
                    memberInfo = corporationData.MemberInfo;
                }

                if (corporationData.CorporationApplicationRequests != null)
                {
                    foreach (var entry in corporationData.CorporationApplicationRequests)
                    {
                        // Dictionary.Add throws if two loaded requests share a corporation id.
                        _applicationRequests.Add(entry.CorporationId, entry);
                    }
                }

                if (corporationData.FullMemberInfo != null)
                {
                    fullMemberInfoTimeJoined = corporationData.FullMemberInfo.TimeJoined;
                }
            }

            // History is read from info, not from corporationData, so it loads whether or not
            // corporationData is present.
            if (info.CorporationModule.CorporationHistory != null)
            {
                // History is read from info rather than corporationData, so it loads either way,
                // sorted by ascending TimeJoined.
                var sortedByDate = info.CorporationModule.CorporationHistory.OrderBy(ar => ar.TimeJoined);

                foreach (var history in sortedByDate)
                {
                    _corporationHistory.Add(history);
                }
            }

            IsJoinOrCreateRewardReceived = info.CorporationModule.IsJoinOrCreateRawardReceived;
            // Fresh default objects stand in for missing data, so CorporationInfo and its
            // MemberInfo are non-null after construction.
            CorporationInfo = new UserCorporationInfo(basicCorporationInfo ?? new BasicCorporationInfo(), memberInfo ?? new UserCorporationMemberInfo(), fullMemberInfoTimeJoined);
        }

		public event Action CorporationLeft;

		public UserCorporationInfo CorporationInfo
		{
			get; private set;
		}

		public bool InCorporation => CorporationId != 0;

		/// <summary>
		/// The user is leader only while in a corporation whose LeaderId equals the user's own id.
		/// </summary>
		public bool IsLeader => InCorporation && LeaderId == _user.Id;

		public bool CanParticipateInCorporation { get; set; }

        public int CorporationId => CorporationInfo.CorporationId;

        public long MessengerGroupId => CorporationInfo.MessengerGroupId;

        public int LeaderId => CorporationInfo.LeaderId;

        public string Name => CorporationInfo.Name;

        public string Tag => CorporationInfo.Tag;

        public CorporationFlag Flag => CorporationInfo.Flag;

        public CorporationRank Rank => CorporationInfo.MemberInfo.Rank;

        public CorporationPermissions Permissions => CorporationInfo.MemberInfo.Permissions;

		public bool IsJoinOrCreateRewardReceived { get; set; }

		public override void ToInfo(UserInfo info)
		{
			info.CorporationModule.IsJoinOrCreateRawardReceived = IsJoinOrCreateRewardReceived;
			info.CorporationModule.CorporationHistory = _corporationHistory.ToArray();
		}

		/// <summary>
		/// Ignored while already in a corporation. A second request for the same corporation id
		/// throws from Dictionary.Add.
		/// </summary>
		public void AddApplicationRequest(CorporationApplicationRequest request)
		{
			if (InCorporation)
			{
				return;
			}

			_applicationRequests.Add(request.CorporationId, request);
		}

        public void MemberSalaryTaken(int salary, DateTime time)
		{
			// The salary is credited as premium currency, and the user is then flagged as changed.
			_user.PremiumModule.AddForFree((uint)salary);
            _user.MarkChanged();
        }

		public void RemoveApplicationRequest(int corpId)
		{
			// Removing an id with no request is a no-op.
			_applicationRequests.Remove(corpId);
		}

		public void ClearApplicationRequests()
		{
			_applicationRequests.Clear();
		}

		public bool HasApplicationRequest(int corpId)
		{
			return _applicationRequests.ContainsKey(corpId);
		}

		/// <summary>
		/// Returns an array copy, so callers cannot alter the stored requests or history.
		/// </summary>
		public IList<CorporationApplicationRequest> GetApplicationRequests()
		{
			return _applicationRequests.Values.ToArray();
		}

		public IList<HistoricalCorporationInfo> GetCorporationHistory()
		{
			return _corporationHistory.ToArray();
		}

		/// <summary>
		/// Throws on null corporation info; memberInfo is stored unchecked.
		/// </summary>
		public void JoinCorporation(IBasicCorporationInfo basicCorporationInfo, UserCorporationMemberInfo memberInfo, DateTime timeJoined)
		{
			if (basicCorporationInfo == null)
			{
				throw new ArgumentNullException(nameof(basicCorporationInfo));
			}

			CorporationInfo = new UserCorporationInfo(basicCorporationInfo, memberInfo, timeJoined);
		}

		public void CorporationUpdated(IBasicCorporationInfo basicCorporationInfo)
		{
			// Replaces the corporation data while keeping the current member info and join time.
			CorporationInfo = new UserCorporationInfo(basicCorporationInfo, CorporationInfo.MemberInfo, CorporationInfo.TimeJoined);
		}

		public void ChangeLeader(int newLeaderId)
		{
			// Copies the current info and overrides only LeaderId.
			var newCorporationInfo = new UserCorporationInfo(CorporationInfo) { LeaderId = newLeaderId };
			CorporationInfo = newCorporationInfo;
		}

		public void LeaveCorporation()
		{
			// Does nothing when not in a corporation.
			if (!InCorporation)
			{
				return;
			}

			// Without a join time no history entry can be built, so the error is logged and
			// membership stays unchanged.
			if (!CorporationInfo.TimeJoined.HasValue)
			{
				SharedLogs.Instance.LogError($"Null TimeJoined upon leaving the corporation {CorporationId} for user {_user.Id}");

				return;
			}

			// The entry records the name, the tag, the join time and the current time as the leave
			// time.
			_corporationHistory.Add(new HistoricalCorporationInfo(CorporationInfo.Name, CorporationInfo.Tag, CorporationInfo.TimeJoined.Value, SharedTime.Instance.Now));

			// Resets to an empty info with a fresh MemberInfo, so Rank and Permissions still read
			// without a null.
			CorporationInfo = new UserCorporationInfo
			{
				MemberInfo = new UserCorporationMemberInfo()
			};

			// Raised last, after the reset, so handlers see the user outside the corporation.
			CorporationLeft.SafeInvoke();
		}
	}
}
