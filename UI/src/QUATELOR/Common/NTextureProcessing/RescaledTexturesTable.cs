using System.Collections.Generic;
using QUATELOR.Screens;
using UnityEngine;

namespace QUATELOR.Common.NTextureProcessing
{
    /// <summary>
    /// Cache of rescaled mask textures keyed by name, size, border and scaling mode, so equal
    /// layouts share one texture. Emptied whenever a screen hides, like the masking materials.
    /// </summary>
    public class RescaledTexturesTable
    {
        private readonly Dictionary<TextureData, Texture> _textures = new Dictionary<TextureData, Texture>();

        private static RescaledTexturesTable _instance;

        private RescaledTexturesTable()
        {
        }

        public static RescaledTexturesTable Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new RescaledTexturesTable();

                return _instance;
            }
        }

        public bool Contains(TextureData data)
        {
            return _textures.ContainsKey(data);
        }

        public Texture Get(TextureData data)
        {
            return _textures[data];
        }

        public void Add(TextureData data, Texture texture)
        {
            _textures[data] = texture;
        }

        public void OnHideHandler(QUATELORScreen screen)
        {
            // Textures still shown elsewhere keep working; later requests rescale again.
            _textures.Clear();
        }
    }
}
