/*
 * Wraps an ObjectsPool of MapObjectUI and records which ones are handed out so they can be
 * Uninit-ed on release. Init runs once and sets the container that CreateInitial pre-fills with 60
 * objects. TakeFor pops one into the given parent and records it. Release and ReleaseAll call
 * Uninit before the underlying pool parks the objects.
 */
using System.Collections;
using System.Collections.Generic;
using UI.NScreens.NGlobalMapScreen.Entities;
using UnityEngine;

namespace Game.GlobalMode.Objects.Pools
{
    public class PlanetsUIPool : MonoBehaviour
    {
        private const int initialUIContainersCount = 60;
        
        [SerializeField] private ObjectsPool _uiPool;

        private Transform _uiContainer;
        private bool _inited;
        private readonly List<MapObjectUI> _taken = new List<MapObjectUI>();
        
        public void Init(Transform uiContainer)
        {
            if (_inited)
                return;
            
            _uiContainer = uiContainer;
            _uiPool.Init(ObjectsPool.Type.MoveOnRelease);

            _inited = true;
        }
        
        public IEnumerator CreateInitial()
        {
            IEnumerator request = _uiPool.CreateInitial(initialUIContainersCount, _uiContainer);
            while (request.MoveNext()) yield return null;
        }

        public MapObjectUI TakeFor(Transform newParent)
        {
            // A UI object reused under MoveOnRelease keeps its earlier parent; only newly created
            // ones are placed under newParent.
            MapObjectUI ui = _uiPool.Pop(newParent).
                GetComponent<MapObjectUI>();
            _taken.Add(ui);
            return ui;
        }

        public void Release(MapObjectUI ui)
        {
            ui.Uninit();
            _taken.Remove(ui);
            _uiPool.Push(ui.gameObject);
        }

        public void ReleaseAll()
        {
            foreach (MapObjectUI ui in _taken)
            {
                // Unity's overloaded null check also skips UI objects that were destroyed while
                // taken.
                if (ui != null)
                    ui.Uninit();
            }
            _taken.Clear();
            // Runs after the list is cleared, and releases each UI object still marked in use,
            // including any not taken through TakeFor.
            _uiPool.ReleaseAll();
        }
    }
}
