/*
 * Defines a ReportedUserAction subclass with no state of its own, passing type and description
 * unchanged to the base constructor.
 */
using SA.Common.SharedProviders.Reporter;
namespace Core.ErrorHandling
{
    public class MajorReportedUserAction : ReportedUserAction
    {
        public MajorReportedUserAction(ReportedUserActionType type, string description) : base(type, description) {}
    }
}
