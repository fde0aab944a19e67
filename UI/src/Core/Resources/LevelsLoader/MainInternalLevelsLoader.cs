using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Core.Resources.LevelsLoader
{
    /// <summary>
    /// Loads the two internal levels of the game scene, the base (local map) and the galaxy
    /// (global map), from their prefabs under Resources, and keeps them across scene switches.
    /// Work is done in steps: ManualUpdate runs them one frame at a time for the login task, and
    /// Update runs whatever is left (also the global map's UI pool that LoadUIMapPool adds).
    /// </summary>
    public class MainInternalLevelsLoader : MonoBehaviour
    {
        public const string LocalMapPrefabPath = "InternalLevels/LocalMap";
        public const string GlobalMapPrefabPath = "InternalLevels/GlobalMap";

        private readonly Queue<IEnumerator> _steps = new Queue<IEnumerator>();

        public GameObject LocalMapGameObject { get; private set; }

        public GameObject GlobalMapGameObject { get; private set; }

        public bool IsLoaded
        {
            get { return LocalMapGameObject != null && GlobalMapGameObject != null && _steps.Count == 0; }
        }

        /// <summary>
        /// Queues the loading of whichever level is not loaded yet.
        /// </summary>
        public void Load()
        {
            if (LocalMapGameObject == null)
            {
                _steps.Enqueue(LoadLevel(LocalMapPrefabPath, go => LocalMapGameObject = go));
            }

            if (GlobalMapGameObject == null)
            {
                _steps.Enqueue(LoadLevel(GlobalMapPrefabPath, go => GlobalMapGameObject = go));
            }
        }

        /// <summary>
        /// Queues the creation of the global map's UI pool behind the levels.
        /// </summary>
        public void LoadUIMapPool(IEnumerator poolCreation)
        {
            if (poolCreation != null)
            {
                _steps.Enqueue(poolCreation);
            }
        }

        /// <summary>
        /// Steps the queued work; each MoveNext of the result is one step, false once all is done.
        /// </summary>
        public IEnumerator ManualUpdate()
        {
            while (Step())
            {
                yield return null;
            }
        }

        /// <summary>
        /// A full reload starts from fresh levels.
        /// </summary>
        public void Reload()
        {
            Clear();
        }

        public void Clear()
        {
            _steps.Clear();
            DestroyLevel(LocalMapGameObject);
            DestroyLevel(GlobalMapGameObject);
            LocalMapGameObject = null;
            GlobalMapGameObject = null;
        }

        private void Update()
        {
            Step();
        }

        private bool Step()
        {
            while (_steps.Count > 0)
            {
                if (_steps.Peek().MoveNext())
                {
                    return true;
                }

                _steps.Dequeue();
            }

            return false;
        }

        private IEnumerator LoadLevel(string prefabPath, System.Action<GameObject> setLevel)
        {
            var prefab = UnityEngine.Resources.Load<GameObject>(prefabPath);
            if (prefab == null)
            {
                uLogger.Log("Internal level not found: " + prefabPath, uLogLevel.Error);
                yield break;
            }

            // The prefab is loaded in one step and instantiated in the next.
            yield return null;

            var level = Instantiate(prefab);
            level.name = prefab.name;
            DontDestroyOnLoad(level);
            setLevel(level);
        }

        private static void DestroyLevel(GameObject level)
        {
            if (level != null)
            {
                Destroy(level);
            }
        }
    }
}
