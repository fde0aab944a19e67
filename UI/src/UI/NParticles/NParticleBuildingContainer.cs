/*
 * Attaches a particle container to a building and lays out its marker points from the building's
 * AttentionMarkerTarget. Setup reparents the container and resets transforms, then copies
 * per-child marker positions and scales and uses entry 8 for MeshFiltered. It caches marker child
 * 8's mesh, refreshes it, and applies the sorting order to every particle system. Unless the
 * building is an event hologram or star gate, it replaces any earlier highlight with one copy of
 * the active renderer drawn with ScaningMaterial, then toggles the container off and on.
 */
using Core;
using Core.Resources.Dynamic;
using Core.Utilities.GameObject;
using Game.Common.Visual;
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Particles;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace UI.NParticles
{
    /// <summary>
    /// Generic container for 3D building particles.
    /// Holds a number of pivot points for individual particle types.
    /// </summary>
    public class NParticleBuildingContainer : NParticleBaseContainer
    {
        public Transform MarkerTransform;
        public Material ScaningMaterial;
        /// <summary>
        /// Highlight objects created by earlier Setup calls, destroyed and cleared before a new one
        /// is made.
        /// </summary>
        private List<GameObject> _highlightedObject;
        public virtual void Setup(Transform target, int sortingOrder, MeshFilter meshFilter)
        {
            transform.parent = target;
            transform.localScale = Vector3.one;
            transform.localPosition = new Vector3(0, 0, 0);

            MeshFiltered.transform.localScale = Vector3.one;
            MeshFiltered.transform.localPosition = new Vector3(0, 0, 0);
            MeshFiltered.transform.localRotation = Quaternion.identity;

            var attentionMarkerTarget = target.GetComponent<AttentionMarkerTarget>();
            if (attentionMarkerTarget == null)
            {
                // Missing marker data ends Setup here, before the mesh, sorting order and
                // highlight are applied.
                uLogger.Log("Error: No AttentionMarkerTarget on target object: " + target.name, uLogLevel.Error);
                return;
            }
            if (attentionMarkerTarget.amPosition != null && attentionMarkerTarget.amPosition.Length > 0)
            {
                // Marker child i takes world position amPosition[i] and local scale amScale[i],
                // pairing children and array entries by index.
                for (int i = 0; i < MarkerTransform.childCount; i++)
                {
                    MarkerTransform.GetChild(i).position = attentionMarkerTarget.amPosition[i];
                    MarkerTransform.GetChild(i).localScale = attentionMarkerTarget.amScale[i];
                }
            }
            // Index 8 is read only when both arrays have at least nine entries.
            if (attentionMarkerTarget.amPosition != null && attentionMarkerTarget.amPosition.Length > 8
                && attentionMarkerTarget.amScale != null && attentionMarkerTarget.amScale.Length > 8)
            {
                MeshFiltered.GetComponent<Transform>().position = attentionMarkerTarget.amPosition[8];
                MeshFiltered.GetComponent<Transform>().localScale = attentionMarkerTarget.amScale[8];
            }
            CachedMesh = MarkerTransform.GetChild(8).GetComponentInChildren<MeshFilter>(true).mesh;
            RefreshMesh();

            for (int i = 0; i < ParticleSystems.Length; i++)
            {
                ParticleSystems[i].GetComponent<Renderer>().sortingOrder = sortingOrder;
            }
            BuildingVisual buildingVisual = target.GetComponent<BuildingVisual>();
            if (buildingVisual.BuildingEnum == BuildingVisualType.EventHologram
                || buildingVisual.BuildingEnum == BuildingVisualType.StarGate)
                return;
            if (_highlightedObject == null) 
                _highlightedObject = new List<GameObject>();
            if (_highlightedObject.Count > 0)
            {
                for (int i = 0; i < _highlightedObject.Count; i++)
                {
                    Destroy(_highlightedObject[i]);
                }
                _highlightedObject.Clear();
            }
            
            var activeRenderer = buildingVisual.GetActiveRenderer();
            if (activeRenderer != null && activeRenderer.gameObject.activeInHierarchy)
            {
                var sourceTransform = activeRenderer.transform;
                GameObject highlightObject = null;

                try
                {
                    if (activeRenderer.gameObject.name.Contains("placeholder"))
                    {
                        // For placeholder renderers the highlight uses the renderer of a
                        // placeholder instance created from the building's placeholder resource
                        // instead of cloning the scene renderer; any exception here leaves
                        // highlightObject null and falls back to cloning.
                        var cachedResource = MainApplication.Instance.MainResources.GetAndCreate(BuildingVisual.GetResourcePath(buildingVisual.BuildingEnum, ObjectType.Placeholder));
                        var placeholderObject = cachedResource.Instance;
                        var placeholderVisual = placeholderObject.GetComponent<PlaceholderSubVisual>();
                        highlightObject = placeholderVisual.Renderer.gameObject;
                    }
                }
                catch (Exception){}
                if (highlightObject == null)
                {
                    highlightObject = GameObjectUtilities.Instantiate(activeRenderer.gameObject, sourceTransform.position, sourceTransform.rotation);
                }
                // Parenting to the source's parent first makes the copied localScale give the same
                // world scale; the later reparent to this container keeps that world pose.
                highlightObject.transform.parent = sourceTransform.parent;
                highlightObject.transform.localScale = sourceTransform.localScale;

                highlightObject.GetComponent<Renderer>().material = ScaningMaterial;
                _highlightedObject.Add(highlightObject);
                highlightObject.transform.parent = transform;
            }
            // Deactivating and reactivating re-runs OnDisable and OnEnable on the container and
            // its children after the new layout is applied.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }
}
