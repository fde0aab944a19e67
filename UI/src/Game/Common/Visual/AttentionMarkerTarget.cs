/*
 * Editor helper, driven from the component's context menu, that places marker copies and remembers
 * their layout. Set Markers spawns the prefab here and reapplies any saved child transforms. Save
 * and Delete records each marker child's position, scale and rotation and removes the spawned
 * copy, and ClearData forgets the layout.
 */
using UnityEngine;
using Core.Utilities.GameObject;

namespace Game.Common.Visual
{
    public class AttentionMarkerTarget : MonoBehaviour
    {
        public GameObject AttentionMarkerPrefab;

        [HideInInspector]
        public Transform _markerTransform;
        [HideInInspector]
        public Vector3[] amPosition;
        [HideInInspector]
        public Vector3[] amScale;
        [HideInInspector]
        public Quaternion[] amRotation;

        [ContextMenu("Set Markers")]
        public void GenerateAndSet()
        {
            GameObject marker = GameObjectUtilities.Instantiate(AttentionMarkerPrefab, transform.position, Quaternion.identity);
            marker.transform.position = transform.position;
            // The markers are the children of the prefab's second child, and the saved arrays are
            // indexed by them. amScale must therefore be at least childCount long; rotation is
            // applied only where one was saved.
            _markerTransform = marker.transform.GetChild(1).transform;
            if (amPosition != null && amPosition.Length > 0)
            {
                for (int i = 0; i < _markerTransform.childCount; i++)
                {
                   
                    _markerTransform.GetChild(i).position = amPosition[i];
                    _markerTransform.GetChild(i).localScale = amScale[i];
                    if (amRotation != null && i < amRotation.Length)
                    {
                        _markerTransform.GetChild(i).rotation = amRotation[i];
                    }
                }
            }
        }

        [ContextMenu("Save and Delete")]
        void SaveAndDelete()
        {
            amPosition = new Vector3[_markerTransform.childCount];
            amScale = new Vector3[_markerTransform.childCount];
            amRotation = new Quaternion[_markerTransform.childCount];
            for (int i = 0; i < _markerTransform.childCount; i++)
            {
                amPosition[i] = _markerTransform.GetChild(i).position;
                amScale[i] = _markerTransform.GetChild(i).localScale;
                amRotation[i] = _markerTransform.GetChild(i).rotation;
            }
            // Destroys the whole spawned instance, not just the marker root, so Set Markers must
            // run first to assign _markerTransform.
            DestroyImmediate(_markerTransform.parent.gameObject);
        }

        [ContextMenu("ClearData")]
        void ClearData()
        {
            amPosition = null;
            amScale = null;
            amRotation = null;
        }
    }
}
