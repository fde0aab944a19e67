namespace Core.SceneLoader.TaskManager
{
    /// <summary>
    /// What a task's Execute returns: the result type, plus a message and a report type that only
    /// matter for a failure. A result type converts to it implicitly; the default is Running.
    /// </summary>
    public struct TaskExecuteResult
    {
        public static readonly TaskExecuteResult Succeded = new TaskExecuteResult(TaskExecuteResultType.Succeded);

        /// <summary>
        /// The task has more work and wants Execute again on the next frame.
        /// </summary>
        public static readonly TaskExecuteResult Continue = new TaskExecuteResult(TaskExecuteResultType.Running);

        public TaskExecuteResult(TaskExecuteResultType type, string message = null,
            TaskErrorReportType reportType = TaskErrorReportType.Report)
        {
            Type = type;
            Message = message;
            ReportType = reportType;
        }

        public TaskExecuteResultType Type { get; private set; }

        public string Message { get; private set; }

        public TaskErrorReportType ReportType { get; private set; }

        /// <summary>
        /// True for Succeded, Failed and Timeout: the task is done and leaves the manager.
        /// </summary>
        public bool IsFinal
        {
            get
            {
                return Type == TaskExecuteResultType.Succeded || Type == TaskExecuteResultType.Failed ||
                       Type == TaskExecuteResultType.Timeout;
            }
        }

        public static implicit operator TaskExecuteResult(TaskExecuteResultType type)
        {
            return new TaskExecuteResult(type);
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Message) ? Type.ToString() : Type + ": " + Message;
        }
    }
}
