/*
 * Merges the meshes of many scene objects into one mesh owned by a root object, so they draw
 * through a single renderer. Init must run first: it creates the shared mesh and both tracking
 * lists and hides the renderer. AddBatchObject and RemoveBatchObject only change the lists and set
 * IsDirty, and nothing is rebuilt until RecombineMeshes runs. The rebuild either bakes every mesh
 * into world space for a MeshRenderer or, for the skinned type, turns each object into one bone of
 * a SkinnedMeshRenderer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.GlobalMode.Visual.Batch
{
    /// <summary>
    /// This class represents a is a object (Prefab) we can add objects to which will be combined into one mesh. 
    /// </summary>
    [Serializable]
    public class RenderBatch
    {
        public int GroupId;

        /// <summary>
        /// Must carry a MeshFilter and MeshRenderer for MeshFilterCombine, or a SkinnedMeshRenderer
        /// otherwise; Init reads these components without a null check.
        /// </summary>
        [SerializeField]
        private GameObject _rootGameObject;

        /// <summary>
        /// List containing all objects we render in this batch.
        /// </summary>
        [NonSerialized]
        private List<BatchObject> BatchObjects;

        /// <summary>
        /// Cache we store for each object we track
        /// </summary>
        [NonSerialized]
        private List<MeshFilter> MeshFilters;

        [SerializeField]
        private BatchType _batchType;

        private Mesh _mesh;

        private Renderer _renderer;
        private MeshRenderer _meshRenderer;
        private SkinnedMeshRenderer _skinnedMeshRenderer;

        /// <summary>
        /// Set by every add or remove and cleared only by RecombineMeshes, so it tells whether the
        /// combined mesh lags behind the lists.
        /// </summary>
        public bool IsDirty { get; private set; }


        public void Init()
        {
            IsDirty = false;

            _mesh = new Mesh();

            if (_batchType == BatchType.MeshFilterCombine)
            {
                _mesh.name = MeshFilterCombineConst;

                var meshFilter = _rootGameObject.GetComponent<MeshFilter>();

                _meshRenderer = _rootGameObject.GetComponent<MeshRenderer>();

                _renderer = _meshRenderer;

                // Kept hidden until a rebuild finds at least one object, so an empty mesh is not
                // drawn.
                _meshRenderer.enabled = false;
               
                meshFilter.sharedMesh = _mesh;     
            }
            else
            {
                _mesh.name = SkinnedMeshBatchConst;

                _skinnedMeshRenderer = _rootGameObject.GetComponent<SkinnedMeshRenderer>();

                _renderer = _skinnedMeshRenderer;

                _skinnedMeshRenderer.sharedMesh = _mesh;

                _skinnedMeshRenderer.enabled = false;
            }

            // MeshFilters and BatchObjects are kept in step: each add and remove touches both, and
            // the skinned rebuild reads index i from both lists.
            MeshFilters = new List<MeshFilter>();

            BatchObjects = new List<BatchObject>();
        }

        public void RemoveBatchObject(BatchObject batchObject)
        {
            // List.Remove drops only the first match; removing an object that was never added
            // changes nothing but still marks the batch dirty.
            MeshFilters.Remove(batchObject.GameObjectToBatch.GetComponent<MeshFilter>());

            BatchObjects.Remove(batchObject);

            IsDirty = true;
        }

        public void AddBatchObject(BatchObject batchObject)
        {
            MeshFilters.Add(batchObject.GameObjectToBatch.GetComponent<MeshFilter>());

            BatchObjects.Add(batchObject);

            IsDirty = true;
        }

        public void RecombineMeshes()
        {
            InternalRecombineMeshes();

            IsDirty = false;
        }

        private const string MeshFilterCombineConst = "BatchType.MeshFilterCombine";
        private const string SkinnedMeshBatchConst = "BatchType.SkinnedMeshBatch";

        private void InternalRecombineMeshes()
        {
            int count = MeshFilters.Count;

            // With no objects the renderer is switched off and the old mesh data is left as it is.
            if (count == 0)
            {
                _renderer.enabled = false;

                return;
            }

            _renderer.enabled = true;

            if (_batchType == BatchType.MeshFilterCombine)
            {
                CombineInstance[] combine = new CombineInstance[count];

                for (int i = 0; i < count; i++)
                {
                    combine[i].mesh = MeshFilters[i].sharedMesh;

                    // Each mesh is placed with its object's local-to-world matrix, so the combined
                    // vertices end up in world coordinates.
                    combine[i].transform = MeshFilters[i].transform.localToWorldMatrix;
                }

                _mesh.Clear();

                _mesh.CombineMeshes(combine);
            }
            else if (_batchType == BatchType.SkinnedMeshRenderer)
            {
                CombineInstance[] combine = new CombineInstance[count];
                Transform[] bones = new Transform[count];
                Matrix4x4[] bindPoses = new Matrix4x4[count];

                int allVertexes = 0;

                for (int i = 0; i < count; i++)
                {
                    Mesh mesh = MeshFilters[i].mesh;

                    combine[i].mesh = mesh;

                    combine[i].transform = BatchObjects[i].GameObjectToBatch.transform.localToWorldMatrix;

                    Transform bone = BatchObjects[i].SkinnedMeshBatchBoneTransform;

                    bones[i] = bone;

                    // Bind pose i pairs bone i with the root's world-to-local matrix as it stands
                    // at this rebuild.
                    bindPoses[i] = bone.worldToLocalMatrix * _rootGameObject.transform.worldToLocalMatrix;

                    int countVertices = mesh.vertexCount;
                    allVertexes += countVertices;
                }

                // One weight per vertex across all meshes, in the same order the meshes are
                // appended by CombineMeshes.
                var boneWeights = new BoneWeight[allVertexes];

                int index = 0;

                for (int boneIndex = 0; boneIndex < count; boneIndex++)
                {
                    // Every vertex of object i follows only bone i at full weight. Example: meshes
                    // with 24 and 36 vertices give 60 weights, the first 24 on bone 0 and the next
                    // 36 on bone 1.
                    var boneWeight = new BoneWeight { boneIndex0 = boneIndex, weight0 = 1f };

                    int countVertices = MeshFilters[boneIndex].mesh.vertexCount;

                    for (int i = 0; i < countVertices; i++)
                    {
                        boneWeights[index] = boneWeight;

                        index++;
                    }
                }

                _mesh.Clear();

                _mesh.CombineMeshes(combine, combineMeshes: true, useMatrices: true);

                _skinnedMeshRenderer.bones = bones;
                // Bind poses and weights are written once the combined vertices exist, since the
                // weight array must match the new vertex count.
                _mesh.bindposes = bindPoses;
                _mesh.boneWeights = boneWeights;

                _mesh.RecalculateBounds();
            }
        }
    }
}
