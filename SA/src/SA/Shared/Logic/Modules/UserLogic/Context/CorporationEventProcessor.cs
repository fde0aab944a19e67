/*
 * Applies incoming corporation events to the user's CorporationModule and forwards them to the
 * context's warning raiser and to C# events. Membership changes (join, edit, removal) go through
 * OnCorporationUpdated, which syncs the user's own galaxy planet and then notifies the raiser.
 * Efficiency, assets and news handlers only raise events; leader change only updates the module.
 * Every handler is virtual so subclasses can extend it.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.UserLogic.Corporations;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context
{
    public class CorporationEventProcessor
    {
	    private readonly User _user;

        public CorporationEventProcessor(User user)
        {
	        _user = user;
        }

        public event Action<int> NewsMarkedAsSeenProcessedEvent;

		public event Action<long, int, int> EfficiencyIncomeProcessedEvent;

		public event Action<int, DateTime> SalaryTakeProcessedEvent;

		public event Action<CorporationNewsEntryInfo> CorporationNewsProcessedEvent;

		public event Action<int, int, CorporationAssetsInfo> CorporationAssetsUpdateProcessedEvent;

	    /// <summary>
	    /// Read from the user's context on each access rather than cached.
	    /// </summary>
	    public ICorporationWarningRaiser CorporationWarningRaiser => _user.Context.CorporationWarningRaiser;

	    private CorporationModule CorporationModule => _user.Corporations;

	    /// <summary>
	    /// The module is updated and pending application requests are cleared before the planet and
	    /// raiser are told, so they observe the new membership.
	    /// </summary>
	    public virtual void OnCorporationJoined(MemberCorporationInfo corporationInfo, CorporationMemberInfo memberInfo)
	    {
		    CorporationModule.JoinCorporation(corporationInfo, new UserCorporationMemberInfo(memberInfo.Rank, memberInfo.Permissions), memberInfo.TimeJoined);
		    CorporationModule.ClearApplicationRequests();

		    OnCorporationUpdated(corporationInfo, memberInfo);

			CorporationWarningRaiser.OnCorporationJoined(corporationInfo);
	    }

	    public virtual void OnCorporationEdited(MemberCorporationInfo corporationInfo)
	    {
			CorporationModule.CorporationUpdated(corporationInfo);

		    // The member argument is null because an edit leaves the user's own membership
		    // unchanged.
		    OnCorporationUpdated(corporationInfo, null);
	    }

	    public virtual void OnRemovedFromCorporation(IBasicCorporationInfo corporationInfo, CorporationMemberRemovalReason reason)
	    {
		    CorporationModule.LeaveCorporation();

		    // Both arguments are null, so the planet and raiser receive no corporation after the
		    // user leaves.
		    OnCorporationUpdated(null, null);

			CorporationWarningRaiser.OnRemovedFromCorporation(corporationInfo, reason);
	    }

	    protected virtual void OnCorporationUpdated(MemberCorporationInfo corporationInfo, CorporationMemberInfo member)
	    {
		    UpdatePlanetsCorporationInfo(corporationInfo);

			CorporationWarningRaiser.OnCorporationUpdated(corporationInfo, member);
	    }

	    public virtual void OnRequestCreated(CorporationApplicationRequest request)
		{
			CorporationModule.AddApplicationRequest(request);
		}

		public virtual void OnRequestRefused(IBasicCorporationInfo corporationInfo)
		{
			CorporationModule.RemoveApplicationRequest(corporationInfo.CorporationId);

			CorporationWarningRaiser.OnCorporationRequestRefused(corporationInfo);
		}

		public virtual void OnRequestCanceled(IBasicCorporationInfo corporationInfo)
		{
			CorporationModule.RemoveApplicationRequest(corporationInfo.CorporationId);

			CorporationWarningRaiser.OnCorporationRequestCanceled(corporationInfo);
		}

		public virtual void OnNewsMarkedAsSeen(int newsId)
		{
			NewsMarkedAsSeenProcessedEvent?.Invoke(newsId);

			CorporationWarningRaiser.OnNewsMarkedAsSeen(newsId);
		}

	    public virtual void OnMemberEfficiencyEarned(long efficiency, int salaryIncome, int assetsIncome)
	    {
		    EfficiencyIncomeProcessedEvent?.Invoke(efficiency, salaryIncome, assetsIncome);
	    }

		public virtual void OnCorporationAssetsUpdated(int currentSalary, int nextSalary, CorporationAssetsInfo assets)
		{
			CorporationAssetsUpdateProcessedEvent?.Invoke(currentSalary, nextSalary, assets);
		}

		/// <summary>
		/// The salary is credited through the module before listeners hear of it.
		/// </summary>
		public virtual void OnMemberSalaryTaken(int premiumTaken, DateTime time)
		{
			CorporationModule.MemberSalaryTaken(premiumTaken, time);

			SalaryTakeProcessedEvent?.Invoke(premiumTaken, time);
		}

		public virtual void OnCorporationNews(CorporationNewsEntryInfo news)
		{
			CorporationNewsProcessedEvent?.Invoke(news);
		}

	    public virtual void OnLeaderChanged(int newLeaderId)
	    {
		    CorporationModule.ChangeLeader(newLeaderId);
	    }

	    private void UpdatePlanetsCorporationInfo(IBasicCorporationInfo corporationInfo)
	    {
		    // The user's planet is looked up in the galaxy by id. If the entity is missing or is
		    // not a GalaxyPlanet, the as-cast yields null and the update is skipped.
		    var ownPlanet = _user.Galaxy.GetEntity(_user.Planets.Planet.Id) as GalaxyPlanet;

		    ownPlanet?.UpdateCorporationInfo(corporationInfo);
	    }
    }
}
