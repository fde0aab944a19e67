using System;

namespace SA.Common.SharedProviders.Reporter
{
    /// <summary>
    /// One step of what the user did, kept for error reports.
    /// </summary>
    public class ReportedUserAction
    {
        public ReportedUserAction(ReportedUserActionType type, string description)
        {
            Type = type;
            Description = description;
            TimeUTC = DateTime.UtcNow;
        }

        public ReportedUserActionType Type { get; }
        public string Description { get; }
        public DateTime TimeUTC { get; }
    }

    /// <summary>
    /// Holder of the reporter shared code reports to.
    /// </summary>
    public sealed class SharedActionsReporter
    {
        public static readonly SharedActionsReporter Instance = new SharedActionsReporter();

        private IActionsReporter _reporter;

        public void Init(IActionsReporter reporter)
        {
            _reporter = reporter;
        }

        public IActionsReporter Get()
        {
            return _reporter;
        }
    }
}
