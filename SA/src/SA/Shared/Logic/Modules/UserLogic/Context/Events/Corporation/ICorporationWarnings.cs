/*
 * Declares the corporation events a subscriber can attach to, one for each raiser in
 * ICorporationWarningRaiser. Most of them use bare Action delegates, so the meaning of each
 * argument rests on its position, and the matching raiser's parameter names give that meaning.
 */
using System;
using SA.Shared.Logic.Modules.World.Corporations;
using SA.Shared.Logic.Storable.Corporations;
using SA.Shared.Logic.Transferable.Corporations;

namespace SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation
{
    public interface ICorporationWarnings
    {
        #region Events

        event Action<int> NewsMarkedAsSeen;
        /// <summary>
        /// The positions are efficiency, salary income and assets income, the order used by
        /// OnEfficiencyEarned.
        /// </summary>
        event Action<long, int, int> EfficiencyEarnedEvent;
        event Action<int, DateTime> MemberSalaryTakenEvent;
        /// <summary>
        /// The positions are user id, new tier and change type.
        /// </summary>
        event Action<int, int, CorporationMemberTierChangeType> MemberTierChangedEvent;
        event Action<CorporationNewsEntryInfo> CorporationNewsAddedEvent;
        /// <summary>
        /// The positions are current salary and next salary, then the assets info.
        /// </summary>
        event Action<int, int, CorporationAssetsInfo> CorporationAssetsUpdatedEvent;
        event Action<MemberCorporationInfo> CorporationJoinedEvent;
        event Action<MemberCorporationInfo, CorporationMemberInfo> CorporationUpdatedEvent;
        event Action<IBasicCorporationInfo, CorporationMemberRemovalReason> RemovedFromCorporationEvent;
        event Action<IBasicCorporationInfo> CorporationRequestRefusedEvent;
        event Action<IBasicCorporationInfo> CorporationRequestCanceledEvent;
        event Action<IBasicCorporationInfo, MemberJoinedTheCorporationEventArgs> CorporationRequestApprovedEvent;
        event Action<MemberJoinedTheCorporationEventArgs> MemberJoinedTheCorporationEvent;
        event Action<MemberLeftTheCorporationEventArgs> MemberLeftTheCorporationEvent;
        event Action<User, int> CorporationSalaryReadyEvent;
        /// <summary>
        /// The positions are user, salary and minutes left.
        /// </summary>
        event Action<User, int, int> SalaryPeriodAboutToEndEvent;

        #endregion
    }
}
