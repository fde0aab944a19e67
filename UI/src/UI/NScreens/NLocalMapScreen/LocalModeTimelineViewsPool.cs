/*
 * Keeps a queue of reusable label views. Get takes a queued view or instantiates the prefab,
 * reparents it, offsets each widget's depth by the slot index and activates it; Release hides,
 * deactivates and re-queues it. Default depths are captured once from the first created instance,
 * and queued views are deinitialized when the pool is destroyed.
 */
using System.Collections.Generic;
using Core;
using Core.Resources.Dynamic;
using UnityEngine;
using QUATELOR.Common.BaseMVVM;

namespace UI.NScreens.NLocalMapScreen
{
    public class LocalModeTimelineViewsPool : MonoBehaviour
    {
        private const string PrefabPath = 
            "QUATELORScreens/Base/Prefab_BaseScreenProcessLabel";
        
        /// <summary>
        /// Depth step between slot indices; index 2 puts every widget 120 above its prefab depth.
        /// </summary>
        private const int DepthOffsetPerIndex = 60;
        private readonly Queue<LocalModeTimelineView> _poolItems = 
            new Queue<LocalModeTimelineView>();
        
        private int[] _defaultDepthArray;

        public LocalModeTimelineView Get(Transform parent, int index)
        {
            LocalModeTimelineView view = Get();
            
            Transform tr = view.transform;
            tr.parent = parent;
            tr.localScale = Vector3.one;

            UIWidget[] widgets = view.Widgets;
            for (int i = 0; i < widgets.Length; i++)
            {
                // Computed from the stored defaults rather than the current depth, so reusing a
                // view at a new index does not stack offsets. Example: default 5 at index 3
                // becomes 5 + 180 = 185.
                widgets[i].depth = _defaultDepthArray[i] + DepthOffsetPerIndex * index;
            }
            
            view.gameObject.SetActive(true);
            return view;
        }

        public void Release(LocalModeTimelineView view)
        {
            // Hidden and deactivated, then parked under the pool's own transform.
            view.gameObject.SetActive(false);
            view.Deactivate( instantly: true);
            view.transform.parent = transform;
            _poolItems.Enqueue(view);
        }

        private LocalModeTimelineView Get()
        {
            if (_poolItems.Count > 0)
            {
                return _poolItems.Dequeue();
            }
            
            MainApplication mainApplication = MainApplication.Instance;
            MainResources mainResources = mainApplication.MainResources;
            
            var view = mainResources
                .GetAndCreate(PrefabPath)
                .Instance
                .GetComponent<LocalModeTimelineView>();

            // Initialized only when created; dequeued views are reused without initializing again.
            view.Initialize();

            // Captured from the first created view, before any offset has been applied.
            if (_defaultDepthArray == null)
            {
                UIWidget[] widgets = view.Widgets;
                _defaultDepthArray = new int[widgets.Length];
                for (int i = 0; i < widgets.Length; i++)
                {
                    _defaultDepthArray[i] = widgets[i].depth;
                }
            }
            
            return view;
        }
        /// <summary>
        /// Only views still in the queue are deinitialized; views that were handed out are not
        /// tracked here.
        /// </summary>
        private void OnDestroy()
        {
            while (_poolItems.Count > 0)
            {
                _poolItems.Dequeue().Deinitialize();
            }
        }
    }
}
