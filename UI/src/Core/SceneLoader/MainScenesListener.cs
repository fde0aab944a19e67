/*
 * After Init, every scene load looks up a BaseSceneManager among the active objects and, if one is
 * found, calls its OnSceneLoaded.
 */
using UnityEngine.SceneManagement;

namespace Core.SceneLoader
{
    public static class MainScenesListener
    {
        public static void Init()
        {
            // Each call to Init adds another subscription to sceneLoaded.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private static void OnSceneLoaded(Scene newScene, LoadSceneMode mode)
        {
            var sceneManager = UnityEngine.Object.FindObjectOfType<BaseSceneManager>();
            if (sceneManager != null)
            {
                sceneManager.OnSceneLoaded();
            }
        }
    }
}
