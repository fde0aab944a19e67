/*
 * Holds the corporation events together with the methods that raise them. Each method reads one
 * event and, if a handler is attached, invokes it with its arguments, sometimes first packing a
 * user id and name into an event-args object. Apart from these events the methods share no state,
 * and they need no call order. Some raisers are virtual, so a subclass can add to or replace their
 * behaviour, while the rest are fixed. Several event names repeat ones in
 * BaseCorporationManagementWarnings but carry different argument types.
 */
using System;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Client.Context
{
    public class BaseCorporationWarnings : ICorporationWarnings, ICorporationWarningRaiser
    {
        public event Action<int> NewsMarkedAsSeen;
        /// <summary>
        /// Arguments are efficiency, salary income and assets income, in the order
        /// OnEfficiencyEarned receives them.
        /// </summary>
        public event Action<long, int, int> EfficiencyEarnedEvent;
        public event Action<int, DateTime> MemberSalaryTakenEvent;
        public event Action<int, int, CorporationMemberTierChangeType> MemberTierChangedEvent;
        public event Action<CorporationNewsEntryInfo> CorporationNewsAddedEvent;
        public event Action<int, int, CorporationAssetsInfo> CorporationAssetsUpdatedEvent;
        public event Action<MemberCorporationInfo> CorporationJoinedEvent;
        public event Action<MemberCorporationInfo, CorporationMemberInfo> CorporationUpdatedEvent;
        /// <summary>
        /// Unlike the same-named int event in BaseCorporationManagementWarnings, this one carries
        /// the corporation info and the removal reason.
        /// </summary>
        public event Action<IBasicCorporationInfo, CorporationMemberRemovalReason> RemovedFromCorporationEvent;
        public event Action<IBasicCorporationInfo> CorporationRequestRefusedEvent;
        public event Action<IBasicCorporationInfo> CorporationRequestCanceledEvent;
        /// <summary>
        /// Raised by OnCorporationRequestApproved with the corporation plus a
        /// MemberJoinedTheCorporationEventArgs built from the user's id and name.
        /// </summary>
        public event Action<IBasicCorporationInfo, MemberJoinedTheCorporationEventArgs> CorporationRequestApprovedEvent;
        public event Action<MemberJoinedTheCorporationEventArgs> MemberJoinedTheCorporationEvent;
        public event Action<MemberLeftTheCorporationEventArgs> MemberLeftTheCorporationEvent;
        public event Action<User, int> CorporationSalaryReadyEvent;
        public event Action<User, int, int> SalaryPeriodAboutToEndEvent;

        public virtual void OnCorporationJoined(MemberCorporationInfo corporationInfo){
            var handler = CorporationJoinedEvent;
            handler?.Invoke(corporationInfo);
        }

        /// <summary>
        /// Not virtual, so a subclass cannot change how approval is raised; the args object is
        /// built only when a handler is attached.
        /// </summary>
        public void OnCorporationRequestApproved(IBasicCorporationInfo corporationInfo, int userId, string userName) {
            var handler = CorporationRequestApprovedEvent;
            handler?.Invoke(corporationInfo, new MemberJoinedTheCorporationEventArgs(userId, userName));
        }

        public virtual void OnEfficiencyEarned(long efficiency, int salaryIncome, int assetsIncome)
        {
            var handler = EfficiencyEarnedEvent;
            handler?.Invoke(efficiency, salaryIncome, assetsIncome);
        }

        public void OnCorporationNewsAdded(CorporationNewsEntryInfo news)
        {
            var handler = CorporationNewsAddedEvent;
            handler?.Invoke(news);
        }

        /// <summary>
        /// Raises MemberSalaryTakenEvent. Like MemberTierChanged it is named without the On prefix,
        /// but it still only forwards salary and time.
        /// </summary>
        public virtual void MemberSalaryTaken(int salary, DateTime time)
        {
            var handler = MemberSalaryTakenEvent;
            handler?.Invoke(salary, time);
        }

        public void MemberTierChanged(int userId, int newTier, CorporationMemberTierChangeType tierChangeType)
        {
            var handler = MemberTierChangedEvent;
            handler?.Invoke(userId, newTier, tierChangeType);
        }

        /// <summary>
        /// Handlers receive currentSalary and nextSalary in parameter order, ahead of the assets
        /// info.
        /// </summary>
        public void OnCorporationAssetsUpdated(int currentSalary, int nextSalary, CorporationAssetsInfo assets)
        {
            var handler = CorporationAssetsUpdatedEvent;
            handler?.Invoke(currentSalary, nextSalary, assets);
        }

        public void OnCorporationSalaryReady(User user, int currentSalary)
        {
            var handler = CorporationSalaryReadyEvent;
            handler?.Invoke(user, currentSalary);
        }

        public virtual void OnCorporationUpdated(MemberCorporationInfo corporationInfo, CorporationMemberInfo memberInfo)
        {
            var handler = CorporationUpdatedEvent;
            handler?.Invoke(corporationInfo, memberInfo);
        }

        /// <summary>
        /// Invokes the field directly with ?., which reads it once, just like the local-copy
        /// pattern used elsewhere.
        /// </summary>
        public void OnSalaryPeriodAboutToEnd(User user, int salary, int minutesLeft)
        {
            SalaryPeriodAboutToEndEvent?.Invoke(user, salary, minutesLeft);
        }

        public virtual void OnRemovedFromCorporation(IBasicCorporationInfo corporationInfo, CorporationMemberRemovalReason reason)
        {
            var handler = RemovedFromCorporationEvent;
            handler?.Invoke(corporationInfo, reason);
        }

        public virtual void OnCorporationRequestRefused(IBasicCorporationInfo corporationInfo)
        {
            var handler = CorporationRequestRefusedEvent;
            handler?.Invoke(corporationInfo);
        }

        public virtual void OnCorporationRequestCanceled(IBasicCorporationInfo corporationInfo)
        {
            var handler = CorporationRequestCanceledEvent;
            handler?.Invoke(corporationInfo);
        }

        public void OnNewsMarkedAsSeen(int newsId)
        {
            NewsMarkedAsSeen?.Invoke(newsId);
        }

        /// <summary>
        /// Builds the args from the id and name only when a handler is attached.
        /// </summary>
        public virtual void OnMemberJoinedTheCorporation(int userId, string userName)
        {
            var handler = MemberJoinedTheCorporationEvent;
            handler?.Invoke(new MemberJoinedTheCorporationEventArgs(userId, userName));
        }

        /// <summary>
        /// Packs the id, name and removal reason into one MemberLeftTheCorporationEventArgs, so
        /// handlers receive a single argument.
        /// </summary>
        public virtual void OnMemberLeftTheCorporation(int userId, string userName, CorporationMemberRemovalReason reason)
        {
            var handler = MemberLeftTheCorporationEvent;
            handler?.Invoke(new MemberLeftTheCorporationEventArgs(userId, userName, reason));
        }
    }
}
