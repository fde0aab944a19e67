/*
 * Two tasks that run the ParamsLoader actualisation enumerator to its end. The plain task advances
 * it one step per Execute call. The background variant drains it in a single DoTaskJob call and
 * clears the params cache when the task fails. Both create the enumerator in Enter before calling
 * base.Enter.
 */
using Core.SceneLoader.TaskManager;
using System.Collections;
using Core;
using Core.ErrorHandling;
using UnityEngine;

namespace Login.Tasks
{
    public class LoginTaskActualizeParams : BaseTaskWithResult
    {
#region Variables

        private IEnumerator _paramsActualization;

#endregion
        
#region Methods

        public override void Enter()
        {
            _paramsActualization = MainApplication.Instance.ParamsLoader.ActualizeParams();
            base.Enter();
        }

        public override TaskExecuteResult Execute()
        {
            // If MoveNext returns true, more steps remain and the task returns Continue to be
            // executed again; false marks it Succeded.
            return _paramsActualization.MoveNext() ? TaskExecuteResult.Continue : TaskExecuteResult.Succeded;
        }
        
#endregion
    }
    
    public class LoginTaskActualizeParamsThreaded : BaseBackgroundTaskWithResult
    {
#region Variables

        private IEnumerator _paramsActualization;

#endregion
        
#region Methods

        public override void Enter()
        {
            _paramsActualization = MainApplication.Instance.ParamsLoader.ActualizeParams();
            base.Enter();
        }
        
        protected override void DoTaskJob()
        {
            base.DoTaskJob();
            // Runs every step without pausing, then marks success; TaskFailed below clears the
            // cached params.
            while(_paramsActualization.MoveNext()) {}
            Result = TaskExecuteResult.Succeded;
        }
        
        protected override void TaskFailed()
        {
            base.TaskFailed();
            MainApplication.Instance.ParamsLoader.CacheAccessor.ClearCache();
        }
        
#endregion
    }
}
