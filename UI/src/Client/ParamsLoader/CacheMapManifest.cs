using UnityEngine;

namespace Client.ParamsLoader
{
    /// <summary>
    /// Has no behaviour of its own.
    /// </summary>
    public class CacheMapManifest : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
