using UnityEngine;

namespace ConnectionManager.Persistent.Common
{
    /// <summary>
    /// A behaviour of the game client that lives on its own object across scene loads.
    /// </summary>
    public abstract class ClientBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Makes a new object with the given name, keeps it across scene loads and adds the
        /// behaviour to it.
        /// </summary>
        protected static T Create<T>(string gameObjectName) where T : ClientBehaviour
        {
            var gameObject = new GameObject(gameObjectName);
            DontDestroyOnLoad(gameObject);
            return gameObject.AddComponent<T>();
        }
    }
}
