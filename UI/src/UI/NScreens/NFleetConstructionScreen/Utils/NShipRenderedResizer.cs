/*
 * Fits a rendered ship mesh and its effects object to the UITexture on the parent object. Start
 * records the mesh's starting pose. Update finds the texture lazily and, whenever the texture size
 * or one of the public settings changes, scales both transforms by the width-to-height fit and
 * places them either at dragPosition with no rotation or back at the recorded pose. The last*
 * fields hold the values that were last applied, so the transforms are only written when something
 * changed.
 */
using UnityEngine;

namespace UI.NScreens.NFleetConstructionScreen.Utils
{
    public class NShipRenderedResizer : MonoBehaviour
    {
        public Transform transformMesh;
        public Transform transformFX;
        public float startScaleMesh = 2.5f;
        public float shipWidthToHeight = 2f;
        public bool dragTo = true;
        public Vector3 dragPosition = Vector3.zero;
        /// <summary>
        /// Looked up from the parent lazily in Update, not in Start, so the object can be parented
        /// after it starts.
        /// </summary>
        UITexture uiTexture;
        int lastWidth;
        int lastHeight;
        /// <summary>
        /// Rebuilt from startScaleMesh both in Start and on every relayout, so changes to
        /// startScaleMesh in the inspector take effect.
        /// </summary>
        private Vector3 startScale = Vector3.zero;
        float lastStartScaleMesh;
        float lastShipWidthToHeight;
        bool lastDragToZero;
        Vector3 lastDragPosition = Vector3.zero;

        private Vector3 startPosition;
        private Quaternion startRotation;

        void Start()
        {
            startScale = new Vector3(startScaleMesh,startScaleMesh,startScaleMesh);
            lastStartScaleMesh = startScaleMesh;
            lastShipWidthToHeight = shipWidthToHeight;

            startPosition = transformMesh.localPosition;
            startRotation = transformMesh.localRotation;    
        }

        void Update()
        {
            // Stays null and is retried every frame until a parent with a UITexture exists.
            if (uiTexture == null && gameObject.transform.parent != null)
            {
                uiTexture = gameObject.transform.parent.GetComponent<UITexture>();
            }

            if (uiTexture != null)
            {
                // The cached values start at zero and false. With dragTo left at true, the first
                // frame that has a texture always applies the layout.
                if (lastWidth != uiTexture.width || lastHeight != uiTexture.height ||
                    startScaleMesh != lastStartScaleMesh ||
                    shipWidthToHeight != lastShipWidthToHeight || lastDragToZero != dragTo ||
                    lastDragPosition != dragPosition)
                {
                    startScale = new Vector3(startScaleMesh, startScaleMesh, startScaleMesh);
                    lastWidth = uiTexture.width;
                    lastHeight = uiTexture.height;
                    lastStartScaleMesh = startScaleMesh;
                    lastShipWidthToHeight = shipWidthToHeight;
                    lastDragToZero = dragTo;
                    lastDragPosition = dragPosition;

                    // Example: a 200x200 texture with a ratio of 2 gives 200/2/200 = 0.5, so the
                    // mesh scale becomes 2.5 × 0.5 = 1.25. A 400x100 texture gives 2, which is
                    // capped at 1, so the ship is never enlarged beyond startScale.
                    float scale = Mathf.Min(1f, lastWidth/shipWidthToHeight/lastHeight);
                    transformMesh.localScale = startScale*scale;
                    transformFX.localScale = startScale*scale;
                    // When dragTo is false, the FX transform also goes back to the mesh's starting
                    // pose, because no separate pose is stored for it.
                    transformMesh.localPosition = dragTo ? dragPosition : startPosition;
                    transformMesh.localRotation = dragTo ? Quaternion.identity : startRotation;
                    transformFX.localPosition = dragTo ? dragPosition : startPosition;
                    transformFX.localRotation = dragTo ? Quaternion.identity : startRotation;
                }

            }
        }
    }
}
