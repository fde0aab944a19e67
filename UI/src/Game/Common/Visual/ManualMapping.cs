/*
 * Maps a pixel rectangle of an atlas texture onto this object's mesh, in edit mode as well as in
 * play mode. Each frame it checks whether the assigned material changed. If it did, the mesh
 * renderer gets its own copy of the material, and the atlas is taken from the main texture or,
 * failing that, from _DiffTex. The left, top, width and height pixel values are then turned into
 * texture offset and scale on that copy.
 */
using UnityEngine;
using Core.Utilities.GameObject;

namespace Game.Common.Visual
{
    [ExecuteInEditMode]
    public class ManualMapping : MonoBehaviour
    {
        public Material material;


        public int left;
        public int top;
        public int width;
        public int height;


        private Material _matInstance;

        private Texture _atlas;
        private string _atlasTexProperty;

        private Vector2 _offset = Vector2.zero;
        private Vector2 _scale = Vector2.zero;

        private Material _prevMaterial;

        /// <summary>
        /// Update this instance.
        /// </summary>
        private void Update()
        {
            // Comparing with the last applied material lets a swap of the public field take effect
            // on the next frame without copying the material every frame.
            if (material != _prevMaterial)
            {
                ApplyMaterial();
            }

            if (_atlas != null)
            {
                int width = _atlas.width;
                int height = _atlas.height;

                _offset.x = left / (float)width;
                // The y offset is the negated sum of top and height over the atlas height; for
                // example, top 100 and height 50 on a 512-pixel atlas give -150/512.
                _offset.y = -(this.height + top) / (float)height;
                _scale.x = this.width / (float)width;
                _scale.y = this.height / (float)height;

                _matInstance.SetTextureOffset(_atlasTexProperty, _offset);
                _matInstance.SetTextureScale(_atlasTexProperty, _scale);
            }
        }

        private void ApplyMaterial()
        {
            _prevMaterial = material;
            if (material == null)
            {
                _matInstance = null;
                _atlas = null;
                GetComponent<MeshRenderer>().material = null;
            }
            else
            {
                _matInstance = GameObjectUtilities.Instantiate(material);
                GetComponent<MeshRenderer>().material = _matInstance;

                _atlas = _matInstance.mainTexture;
                if (_atlas != null)
                {
                    _atlasTexProperty = "_MainTex";
                }
                else
                {
                    _atlas = _matInstance.GetTexture("_DiffTex");
                    _atlasTexProperty = "_DiffTex";
                }
            }
        }
    }
}
