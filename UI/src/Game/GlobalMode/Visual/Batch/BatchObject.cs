/*
 * Serializable entry naming one GameObject to batch, its RenderBatch group id, batch type and an
 * optional bone transform.
 */
using System;
using UnityEngine;

namespace Game.GlobalMode.Visual.Batch
{
    [Serializable]
    public class BatchObject
    {
        public GameObject GameObjectToBatch;

        public int GroupID;

        public BatchType BatchType;

        public Transform SkinnedMeshBatchBoneTransform = null;
    }
}
