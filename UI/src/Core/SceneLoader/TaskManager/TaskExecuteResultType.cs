/*
 * The result of running a task; Running is 0, so it is the default value.
 */
namespace Core.SceneLoader.TaskManager
{
    public enum TaskExecuteResultType
    {
        Running,
        Succeded,
        Failed,
        Timeout,
        Async
    }
}
