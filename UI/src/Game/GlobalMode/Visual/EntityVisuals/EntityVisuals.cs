/*
 * Base for map objects whose look depends on zoom, driving three lists of zoom components through
 * one lifecycle. Awake subscribes to the pool object's SetInUse signal, so taking the object from
 * the pool calls Activate and returning it calls Deactivate. Init passes the viewport to every
 * component; it does not activate them, so subclasses call Activate after their own setup.
 * OnDestroy unsubscribes, then deactivates and uninitialises all components and drops the
 * viewport. Each list is checked for null before use, so any of them may be left unassigned.
 */
using System;
using System.Collections.Generic;
using Game.GlobalMode.Objects.Pools;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.MaterialsController;
using Game.GlobalMode.Visual.ZoomVisuals;
using UnityEngine;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    public class EntityVisuals : MonoBehaviour
    {
        protected GlobalMapCameraViewport Viewport;

        [SerializeField]
        protected PoolObjectBehaviour PoolBehaviour;

        [SerializeField]
        protected List<ZoomScale> Scales;

        [SerializeField]
        protected List<ZoomFade> Fades;

        [SerializeField]
        protected List<ZoomGroup> ZoomGroup;

        protected virtual void Awake()
        {
            if (PoolBehaviour != null)
            {
                // Subscribing in Awake means pool changes reach this object even before Init has
                // run.
                PoolBehaviour.SetInUse.Subscribe(OnPoolBehaviourUsed);
            }
        }

        protected virtual void OnDestroy()
        {
            if (this == null)
            {
                return;
            }

            if (PoolBehaviour != null)
            {
                PoolBehaviour.SetInUse.Del(OnPoolBehaviourUsed);
            }

            // Deactivate runs before Uninit so the components stop before losing their viewport.
            Deactivate();
            Uninit();
        }

        public virtual void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController)
        {
            Viewport = viewport;

            if (Scales != null)
            {
                for (int i = 0; i < Scales.Count; i++)
                {
                    Scales[i].Init(viewport);
                }
            }

            if (Fades != null)
            {
                for (int i = 0; i < Fades.Count; i++)
                {
                    // Fades also get the shared materials controller, which subclasses may pass as
                    // null.
                    Fades[i].Init(viewport, materialsController, true);
                }
            }

            if (ZoomGroup != null)
            {
                for (int i = 0; i < ZoomGroup.Count; i++)
                {
                    ZoomGroup[i].Init(viewport);
                }
            }
        }


        protected virtual void Activate()
        {
            if (Scales != null)
            {
                for (int i = 0; i < Scales.Count; i++)
                {
                    Scales[i].Activate();
                }
            }

            if (Fades != null)
            {
                for (int i = 0; i < Fades.Count; i++)
                {
                    Fades[i].Activate();
                }
            }

            if (ZoomGroup != null)
            {
                for (int i = 0; i < ZoomGroup.Count; i++)
                {
                    ZoomGroup[i].Activate();
                }
            }
        }

        protected virtual void Deactivate()
        {
            if (Scales != null)
            {
                for (int i = 0; i < Scales.Count; i++)
                {
                    Scales[i].Deactivate();
                }
            }

            if (Fades != null)
            {
                for (int i = 0; i < Fades.Count; i++)
                {
                    Fades[i].Deactivate();
                }
            }

            if (ZoomGroup != null)
            {
                for (int i = 0; i < ZoomGroup.Count; i++)
                {
                    ZoomGroup[i].Deactivate();
                }
            }
        }

        private void Uninit()
        {
            if (Scales != null)
            {
                for (int i = 0; i < Scales.Count; i++)
                {
                    Scales[i].Uninit();
                }
            }

            if (Fades != null)
            {
                for (int i = 0; i < Fades.Count; i++)
                {
                    Fades[i].Uninit();
                }
            }

            if (ZoomGroup != null)
            {
                for (int i = 0; i < ZoomGroup.Count; i++)
                {
                    ZoomGroup[i].Uninit();
                }
            }

            // Cleared so that a later Init must supply a viewport again.
            Viewport = null;
        }

        protected virtual void OnPoolBehaviourUsed(bool isUsed)
        {
            if (isUsed)
            {
                Activate();
            }
            else
            {
                Deactivate();
            }
        }
    }
}
