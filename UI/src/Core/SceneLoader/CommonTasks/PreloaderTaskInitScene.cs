/*
 * Runs the current scene's Init coroutine as a preloader task, one step per Execute call, and
 * reports success once it ends. Enter rejects a scene that is already inited and starts the
 * coroutine. If Enter was not run, Execute starts the coroutine itself. When the coroutine ends,
 * the scene parameters log how long the load took.
 */
using System;
using System.Collections;
using Core.ErrorHandling;
using Facebook.Unity;
using UnityEngine;

namespace Core.SceneLoader.CommonTasks
{
    public class PreloaderTaskInitScene : TaskManager.BaseTask
    {
        private readonly BaseSceneParameters _parameters;
        private IEnumerator _initRequest;
        private BaseSceneManager _scene;

        public PreloaderTaskInitScene(float weight, BaseSceneParameters parameters)
        {
            Weight = weight;
            _parameters = parameters;
        }

        public override void Enter()
        {
            base.Enter();

            if (MainApplication.Instance.Scene.IsInited)
            {
                throw new Exception("Invalid Init state in scene " + Application.loadedLevelName);
            }

            _scene = MainApplication.Instance.Scene;
            _initRequest = _scene.Init();
        }

        public override TaskManager.TaskExecuteResult Execute()
        {
            if (_scene == null)
            {
                _scene = MainApplication.Instance.Scene;
                _initRequest = _scene.Init();
            }

            // Each MoveNext advances Init by one yield. A null coroutine, or one that has
            // finished, falls through to success.
            if (_initRequest != null && (_initRequest.MoveNext()))
            {
                return TaskManager.TaskExecuteResultType.Running;
            }

            if (_parameters != null)
            {
                _parameters.OnSceneInited();
            }


            return TaskManager.TaskExecuteResultType.Succeded;
        }
    }
}
