/*
 * Awake keeps the first cache alive: a later copy destroys its own game object, while the survivor
 * registers its serialized prefabs. AddToCache appends only prefabs not already listed and
 * registers those carrying a QUATELORScreen. GetScreen looks up these registrations by screen
 * type.
 */
using System.Collections.Generic;
using System.Linq;
using QUATELOR.Screens;
using SA.Common;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// Keeps one instance across scene loads and maps each screen type to the prefab whose
    /// QUATELORScreen declares it.
    /// </summary>
    public class PrefabsCache : MonoBehaviour
    {
        public static PrefabsCache Instance { get; private set; }

        [SerializeField]
        private List<GameObject> _cachedPrefabs;

        private Dictionary<ScreenType, GameObject> _screenPrefabs = new Dictionary<ScreenType, GameObject>();

        public GameObject GetScreen(ScreenType screenType)
        {
            return _screenPrefabs.GetValueOrDefault(screenType);
        }

        public void AddToCache(List<GameObject> newPrefabs)  
        {
            // Filtered against the list, so adding a prefab again is ignored; duplicates inside
            // newPrefabs itself are not filtered.
            var unparsed = newPrefabs.Where(p => !_cachedPrefabs.Contains(p)).ToList();
            _cachedPrefabs.AddRange(unparsed);
            ParsePrefabs(unparsed);
        }

        void ParsePrefabs(List<GameObject> prefabs)
        {
            foreach (var prefab in prefabs)
            {
                var screen = prefab.GetComponent<QUATELORScreen>();
                if (screen != null)
                {
                    // Dictionary.Add throws if two prefabs declare the same screen type. Prefabs
                    // without a QUATELORScreen stay in the list but are not registered.
                    _screenPrefabs.Add(screen.ScreenType, prefab);
                }
            }
        }

        private bool AddToExistingCache()
        {
            var existing = FindObjectsOfType<PrefabsCache>().FirstOrDefault(c => c != this);
            if (existing != null)
            {
                // The existing cache keeps its Instance; Awake returns before this copy sets
                // Instance or parses anything.
                Destroy(gameObject);
                return true;
            }

            return false;
        }
        
        private void Awake()
        {
            if (AddToExistingCache())
                return;
            
            Instance = this;
            ParsePrefabs(_cachedPrefabs);
            DontDestroyOnLoad(gameObject);
        }
    }
}
