/*
 * Enter resets Result to Running, and Execute returns it unchanged. The task therefore stays
 * running until a subclass assigns a final result.
 */
namespace Core.SceneLoader.TaskManager
{
    public abstract class BaseTaskWithResult : BaseTask
    {
        protected TaskExecuteResult Result;

        protected BaseTaskWithResult()
        {
        }

        protected BaseTaskWithResult(float weight)
        {
            Weight = weight;
        }
        
        public override void Enter()
        {
            base.Enter();
            Result = new TaskExecuteResult(TaskExecuteResultType.Running);
        }

        public override TaskExecuteResult Execute()
        {
            return Result;
        }
    }
}
