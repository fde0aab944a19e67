/*
 * Forwards incoming attack warnings for the user to the incoming-flights warning sink.
 * Cancellation reports are accepted but do nothing unless a subclass overrides that method.
 */
using SA.Shared.Logic.Modules.NoticeSystem.Handlers.Abstract;
using SA.Shared.Logic.Storable.Reports.Flight.Warning;
namespace SA.Shared.Logic.Modules.UserLogic.Reports
{
    public class WarningReportHandler : UserNoticeHandler, INoticeHandlerT<WarningReport>, INoticeHandlerT<WarningCanceledReport>
    {
        #region .ctor
        public WarningReportHandler(User user) : base(user) { }
        #endregion

        #region Operations
        
        public virtual void Apply(WarningReport warningReport)
        {
            User.Context.IncomingFlightsWarnings.OnAttackWarning(User, warningReport);
        }

        /// <summary>
        /// Overriding this is the only way to react to a cancellation.
        /// </summary>
        public virtual void Apply(WarningCanceledReport warningCanceledReport)
        {
        }

        #endregion
    }
}
