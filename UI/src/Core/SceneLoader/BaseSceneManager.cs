/*
 * Base MonoBehaviour for a scene's manager. PreInit stores the scene parameters, the subclass's
 * Init coroutine does the setup, and OnSceneLoaded registers this manager as
 * MainApplication.Instance.Scene.
 */
using System.Collections;
using UnityEngine;

namespace Core.SceneLoader
{
    public abstract class BaseSceneManager : MonoBehaviour
    {
        public bool IsInited { get; protected set; }

        public BaseSceneParameters Parameters { get; protected set; }

        /// <summary>
        /// Uses an "as" cast, so it returns null instead of throwing when the stored parameters are
        /// not a T.
        /// </summary>
        public T GetParameters<T>() where T : BaseSceneParameters
        {
            return Parameters as T;
        }

        public virtual void PreInit(BaseSceneParameters parameters)
        {
            Parameters = parameters;
        }

        public abstract IEnumerator Init();

        public virtual void Uninit()
        {
        }

        public virtual void OnSceneLoaded()
        {
            MainApplication.Instance.Scene = this;
        }
    }
}
