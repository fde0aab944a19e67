/*
 * Sets up a star: after base init and billboard camera setup, it colors every part with StarColor
 * and drives two shader values on the second part from that color's alpha.
 */
using DG.Tweening;
using Game.Common.Visual;
using Game.GlobalMode.Viewport;
using Game.GlobalMode.Visual.MaterialsController;
using UnityEngine;

namespace Game.GlobalMode.Visual.EntityVisuals
{
    public class SunVisuals : EntityVisuals
    {
        public Billboard.PlanetLightBillboard PlanetLightBillBoard;
        public Color StarColor;

        public VertexColorer[] starPartsColor;

        private Color _oldColor;

        public override void Init(GlobalMapCameraViewport viewport, SharedMaterialsController materialsController)
        {
            base.Init(viewport, materialsController);
            PlanetLightBillBoard.Init(viewport.GetCamera().transform);
            SetStarColor();
            Activate();
        }

        private void SetStarColor()
        {
            // _oldColor starts as (0, 0, 0, 0), so a fully clear black StarColor is never applied.
            if (_oldColor == StarColor) return;

            foreach (VertexColorer vertexColorer in starPartsColor) vertexColorer.ColorizeMeshVertex(StarColor);
            // Needs at least two parts. In play mode the renderer's own material copy is edited,
            // while in the editor the shared asset is written.
            Material m = Application.isPlaying ? starPartsColor[1].GetComponent<Renderer>().material : starPartsColor[1].GetComponent<Renderer>().sharedMaterial;

            // Alpha 0 gives 0.33 and 5, alpha 1 gives 1 and 10, and alpha 0.5 gives 0.665 and 7.5.
            m.SetFloat("_OverallAlpha", Mathf.Lerp(0.33f, 1f, StarColor.a));
            m.SetFloat("_HaloDetailPower", Mathf.Lerp(5f, 10f, StarColor.a));
            _oldColor = StarColor;
        }
    }
}
