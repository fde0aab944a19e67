using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Common.NMasking
{
    /// <summary>
    /// One mask the <see cref="NGUIMaskRenderer"/> renders: the pictures (targets) that share it, the mask widget,
    /// the camera it is rendered with and the resulting alpha texture. Its id comes from the first target's picture,
    /// so pictures with the same texture share one mask.
    /// </summary>
    public class MaskItem
    {
        public readonly List<Transform> Target = new List<Transform>();

        public UIWidget Mask;
        public Camera Cam;
        public int TextureSize;
        public Texture2D ResulTexture;
        public bool Ready;
        public bool Done;

        private string _id;
        private CameraEvents _camEvents;

        public string Id
        {
            get
            {
                if (_id == null && Target.Count > 0 && Target[0] != null)
                {
                    _id = GenerateId(Target[0].GetComponent<UITexture>());
                }

                return _id ?? string.Empty;
            }
        }

        public CameraEvents CamEvents
        {
            get
            {
                if (_camEvents == null && Cam != null)
                {
                    _camEvents = Cam.GetComponent<CameraEvents>();
                }

                return _camEvents;
            }
        }

        /// <summary>
        /// The id of a picture: its texture's name and size.
        /// </summary>
        public static string GenerateId(UITexture texture)
        {
            if (texture == null)
            {
                return string.Empty;
            }

            var main = texture.mainTexture;
            var name = main != null ? main.name : texture.name;
            return name + "_" + texture.width + "x" + texture.height;
        }

        /// <summary>
        /// The smallest power of two that is not below the value (1 for values below 1).
        /// </summary>
        public static int GetGreatestPowTwo(int value)
        {
            var result = 1;
            while (result < value)
            {
                result <<= 1;
            }

            return result;
        }
    }
}
