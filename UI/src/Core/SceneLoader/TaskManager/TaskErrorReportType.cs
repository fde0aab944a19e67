/*
 * Chooses how a task error is reported: Report by default, NoReport, or ConnectionReport.
 */
namespace Core.SceneLoader.TaskManager
{
    public enum TaskErrorReportType
    {
        Report,
        NoReport,
        ConnectionReport
    }
}
