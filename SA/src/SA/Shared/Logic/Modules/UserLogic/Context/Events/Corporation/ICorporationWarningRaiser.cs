/*
 * Lists the raiser methods for a member's corporation notices: joining, removal and request
 * outcomes, then salary, efficiency, tier, news and asset updates. Each method has an event of
 * matching name in ICorporationWarnings, and most of them take the same arguments in the same
 * order as that event.
 */
using System;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
    public interface ICorporationWarningRaiser
    {
        #region Event raisers

        void OnCorporationJoined(MemberCorporationInfo corporationInfo);
        void OnRemovedFromCorporation(IBasicCorporationInfo corporationInfo, CorporationMemberRemovalReason reason);
        void OnCorporationRequestRefused(IBasicCorporationInfo corporationInfo);
        void OnCorporationRequestCanceled(IBasicCorporationInfo corporationInfo);
        /// <summary>
        /// Takes the member's id and name as separate values. CorporationRequestApprovedEvent
        /// instead hands subscribers a MemberJoinedTheCorporationEventArgs next to the corporation
        /// info.
        /// </summary>
        void OnCorporationRequestApproved(IBasicCorporationInfo corporationInfo, int userId, string userName);

        void OnEfficiencyEarned(long efficiency, int salaryIncome, int assetsIncome);
        void OnNewsMarkedAsSeen(int newsId);
        void OnMemberJoinedTheCorporation(int userId, string userName);
        void OnMemberLeftTheCorporation(int userId, string userName, CorporationMemberRemovalReason reason);
        void OnCorporationNewsAdded(CorporationNewsEntryInfo news);
        /// <summary>
        /// MemberSalaryTaken and MemberTierChanged have no On prefix but belong to the same set.
        /// Their events are MemberSalaryTakenEvent and MemberTierChangedEvent.
        /// </summary>
        void MemberSalaryTaken(int salary, DateTime time);
        void MemberTierChanged(int userId, int newTier, CorporationMemberTierChangeType tierChangeType);
        void OnCorporationAssetsUpdated(int currentSalary, int nextSalary, CorporationAssetsInfo assetsInfo);
        void OnCorporationSalaryReady(User user, int currentSalary);
        void OnCorporationUpdated(MemberCorporationInfo corporationInfo, CorporationMemberInfo memberInfo);
        /// <summary>
        /// Takes a User, a salary amount and a minute count, the same three values that
        /// SalaryPeriodAboutToEndEvent passes as User, int, int.
        /// </summary>
        void OnSalaryPeriodAboutToEnd(User user, int salary, int minutesLeft);

        #endregion
    }
}
