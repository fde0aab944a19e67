/*
 * Task status, Idle by default, with Finished and Interrupted as separate states.
 */
namespace Core.SceneLoader.TaskManager
{
    public enum TaskPerformingStatus
    {
        Idle,
        Running,
        Finished,
        Interrupted
    }
}
