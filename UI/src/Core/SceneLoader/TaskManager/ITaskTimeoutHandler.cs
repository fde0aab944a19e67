/*
 * Called with a child BaseTask when that task times out.
 */
namespace Core.SceneLoader.TaskManager
{
    public interface ITaskTimeoutHandler
    {
        void OnChildTaskTimeout(BaseTask task);
    }
}
