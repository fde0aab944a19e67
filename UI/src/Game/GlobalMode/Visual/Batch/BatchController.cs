/*
 * Routes BatchObjects into serialized RenderBatches by group id and rebuilds meshes lazily. Init
 * initializes every batch, then every ZoomFade with the viewport and shared materials. Add and
 * remove hand each object to the batch whose GroupId matches. Update recombines only dirty
 * batches, so many changes in one frame cost one recombination per batch.
 */
using System.Collections.Generic;
using System.Linq;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.MaterialsController;
using Game.GlobalMode.Visual.ZoomVisuals;
using UnityEngine;

namespace Game.GlobalMode.Visual.Batch
{
    public class BatchController : MonoBehaviour
    {
        [SerializeField]
        private RenderBatch[] _renderBatches = null;

        [SerializeField] 
        private ZoomFade[] _fades = null;

        public void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController)
        {
            foreach (var renderBatch in _renderBatches)
            {
                renderBatch.Init();
            }

            foreach (var f in _fades)
            {
                f.Init(viewport, materialsController, true);
            }
        }

        public void AddToRenderBatches(List<BatchObject> batchObjects)
        {
            foreach (var batchObject in batchObjects)
            {
                // First throws when no batch has the object's group id; objects earlier in the
                // list have already been added by then.
                var batch = _renderBatches.First(q => q.GroupId == batchObject.GroupID);
                batch.AddBatchObject(batchObject);
            }
        }

        public void RemoveFromRenderBatches(List<BatchObject> batchObjects)
        {
            foreach (var batchObject in batchObjects)
            {
                var batch = _renderBatches.First(q => q.GroupId == batchObject.GroupID);
                batch.RemoveBatchObject(batchObject);
            }
        }

        protected void Update()
        {
            foreach (var batch in _renderBatches)
            {
                if (batch.IsDirty)
                {
                    batch.RecombineMeshes();
                }
            }
        }
    }
}
