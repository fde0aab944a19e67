/*
 * Handles a user's corporation notices and reports, one Apply overload per type, by passing their
 * fields to the user's corporation event processor, to warning raisers on the user's context, or
 * to both. Changes to the user's own membership (joined, edited, leader changed, removed, request
 * refused) go only to the event processor. Other members joining or leaving, and request approvals
 * and cancellations, go only to warning raisers. Efficiency, salary, news and asset notices update
 * the processor first and then raise a warning with the same values.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Modules.UserLogic;
using SA.Shared.Logic.Modules.UserLogic.Context;
using SA.Shared.Logic.Modules.UserLogic.Context.Events;
using SA.Shared.Logic.Modules.UserLogic.Context.Events.Corporation;
using SA.Shared.Logic.Storable.Reports.Corporations;
using SA.Shared.Logic.Transferable.Notices.Corporations;

namespace SA.Shared.Logic.Modules.NoticeSystem.Handlers
{
    public class CorporationNoticeHandler :
        UserNoticeHandler,
        INoticeHandlerT<CorporationJoinedReport>,
        INoticeHandlerT<MemberEditedCorporationNotice>,
        INoticeHandlerT<CorporationLeaderChangedReport>,
        INoticeHandlerT<RemovedFromCorporationReport>,
        INoticeHandlerT<CorporationRequestRefusedReport>,
        INoticeHandlerT<MemberJoinedTheCorporationNotice>,
        INoticeHandlerT<MemberLeftTheCorporationNotice>,
        INoticeHandlerT<CorporationEfficiencyEarnedNotice>,
        INoticeHandlerT<CorporationRequestCanceledNotice>,
        INoticeHandlerT<CorporationSalaryReceivedNotice>,
        INoticeHandlerT<CorporationNewsAddedNotice>,
        INoticeHandlerT<CorporationAssetsUpdatedNotice>,
        INoticeHandlerT<CorporationRequestApprovedReport>
    {
        public CorporationNoticeHandler(User user) : base(user)
        {
        }

        /// <summary>
        /// These properties resolve through User on every access rather than being cached, so each
        /// notice uses whatever the user holds at that moment.
        /// </summary>
        protected ICorporationWarningRaiser CorporationWarningRaiser => User.Context.CorporationWarningRaiser;
        protected ICorporationManagementWarningRaiser CorporationManagementWarningRaiser => User.Context.CorporationManagementWarningRaiser;
        protected CorporationEventProcessor CorporationEventProcessor => User.CorporationEventProcessor;

        public void Apply(CorporationJoinedReport report)
        {
            CorporationEventProcessor.OnCorporationJoined(report.CorporationInfo, report.MemberInfo);
        }

        public void Apply(MemberEditedCorporationNotice notice)
        {
            CorporationEventProcessor.OnCorporationEdited(notice.Info);
        }

        /// <summary>
        /// This is the only virtual overload in the class. It reaches the processor through User
        /// directly, which is the same object the CorporationEventProcessor property returns.
        /// </summary>
        public virtual void Apply(CorporationLeaderChangedReport report)
        {
            User.CorporationEventProcessor.OnLeaderChanged(report.NewLeaderId);
        }

        public void Apply(RemovedFromCorporationReport report)
        {
            CorporationEventProcessor.OnRemovedFromCorporation(report.CorporationInfo, report.Reason);
        }

        public void Apply(CorporationRequestRefusedReport report)
        {
            CorporationEventProcessor.OnRequestRefused(report.CorporationInfo);
        }

        /// <summary>
        /// The joining member's id and name come from the notice, not from the handling user.
        /// </summary>
        public void Apply(MemberJoinedTheCorporationNotice notice)
        {
            CorporationWarningRaiser.OnMemberJoinedTheCorporation(notice.UserId, notice.UserName);
        }

        public void Apply(MemberLeftTheCorporationNotice notice)
        {
            CorporationWarningRaiser.OnMemberLeftTheCorporation(notice.UserId, notice.UserName, notice.Reason);
        }

        public void Apply(CorporationEfficiencyEarnedNotice notice)
        { 
            // The processor is updated before the warning is raised, and both receive the same
            // efficiency, salary and assets figures.
            CorporationEventProcessor.OnMemberEfficiencyEarned(
                notice.ActualEfficiency,
                notice.SalaryIncome,
                notice.AssetsIncome);
            CorporationWarningRaiser.OnEfficiencyEarned(
                notice.ActualEfficiency,
                notice.SalaryIncome,
                notice.AssetsIncome);
        }

        /// <summary>
        /// Cancellations go to the management warning raiser, not to the general corporation one.
        /// </summary>
        public void Apply(CorporationRequestCanceledNotice notice)
        {
            CorporationManagementWarningRaiser.OnCorporationRequestCanceled(notice.UserId, notice.UserName);
        }

        public void Apply(CorporationSalaryReceivedNotice notice)
        {
            CorporationEventProcessor.OnMemberSalaryTaken(notice.Premium, notice.Time);
            CorporationWarningRaiser.MemberSalaryTaken(notice.Premium, notice.Time);
        }

        public void Apply(CorporationNewsAddedNotice notice)
        {
            CorporationEventProcessor.OnCorporationNews(notice.News);
            CorporationWarningRaiser.OnCorporationNewsAdded(notice.News);
        }

        public void Apply(CorporationAssetsUpdatedNotice notice)
        {
            CorporationEventProcessor.OnCorporationAssetsUpdated(notice.CurrentSalary, notice.NextSalary, notice.AssetsInfo);
            CorporationWarningRaiser.OnCorporationAssetsUpdated(notice.CurrentSalary, notice.NextSalary, notice.AssetsInfo);
            // The salary-ready warning is raised only when the notice flags it, after the assets
            // warning, and it receives the User object itself along with the current salary.
            if (notice.IsSalaryReady)
                CorporationWarningRaiser.OnCorporationSalaryReady(User, notice.CurrentSalary);
        }

        public void Apply(CorporationRequestApprovedReport notice)
        {
            // Only the corporation info comes from the report; the id and name passed on are the
            // handling user's own.
            CorporationWarningRaiser.OnCorporationRequestApproved(notice.CorporationInfo, User.Id, User.Name);
        }
    }
}
