/*
 * Caches one Material per texture name, mask name and clipping mode, held in a lazily created
 * shared instance. The constructor looks up a masking shader and its soft-clip variant once by
 * name, logging an error for each that is not found. GetMaterial returns the cached material for a
 * key, or builds one from the matching shader and stores it. OnHideHandler empties the cache, so
 * later requests build new materials.
 */
using System.Collections.Generic;
using QUATELOR.Screens;
using UnityEngine;

namespace QUATELOR.Common.NTextureProcessing
{
    public class MaskingMaterialsTable
    {
        readonly string maskingShaderName;

        private Shader maskingShaderSoftClip;
        private Shader maskingShaderNoClip;

        private Dictionary<MaterialKey, Material> materialTable;

        private static MaskingMaterialsTable _instance;

        MaskingMaterialsTable(MaskingMaterialsTable another) {}
        
        MaskingMaterialsTable()
        {
            materialTable = new Dictionary<MaterialKey, Material>();
            
            this.maskingShaderName = "Custom/MaskClipShader";
            this.maskingShaderNoClip = Shader.Find(maskingShaderName);
            // The soft-clip shader's name is the base name plus the " (SoftClip)" suffix.
            this.maskingShaderSoftClip = Shader.Find(this.maskingShaderName + " (SoftClip)");

            if (maskingShaderNoClip == null)
            {
                Debug.LogError("IconMaskEffect.cs error: masking shader " + maskingShaderName + " is not found in project");
            }
            if (maskingShaderSoftClip == null)
            {
                Debug.LogError("IconMaskEffect.cs error: masking shader " + maskingShaderName + " (SoftClip) is not found in project");
            }
        }
        
        public static MaskingMaterialsTable Instance
        {
            get
            {
                // Created on first access; every later read returns this same object and its
                // cache.
                if (_instance == null)
                    _instance = new MaskingMaterialsTable();

                return _instance;
            }
        }

        public Material GetMaterial(Texture texture, Texture mask, UIDrawCall.Clipping clipping)
        {
            // The key holds names, not texture objects, so two textures with the same name share a
            // material; a null texture or mask throws here.
            var key = new MaterialKey(texture.name, mask.name, clipping);

            if (materialTable.ContainsKey(key))
            {
                return materialTable[key];
            }

            Material newMat = null;
            
            // Only SoftClip selects the soft-clip shader; any other clipping value falls to the
            // no-clip shader.
            switch (clipping)
            {
                case UIDrawCall.Clipping.SoftClip:
                    newMat = new Material(maskingShaderSoftClip);
                    break;
                default:
                    newMat = new Material(maskingShaderNoClip);
                    break;
            }
            
            materialTable.Add(key, newMat);

            return newMat;
        }
        
        public void OnHideHandler(QUATELORScreen screen)
        {
            // The screen argument is unused; every key gets a new material on its next request.
            materialTable.Clear();
        }

        private class MaterialKey
        {
            private string _textureName;
            private string _maskName;
            private UIDrawCall.Clipping _clipping;

            public MaterialKey(string textureName, string maskName, UIDrawCall.Clipping clipping)
            {
                _textureName = textureName;
                _maskName = maskName;
                _clipping = clipping;
            }

            public override bool Equals(System.Object other)
            {
                // A null or non-MaterialKey argument gives false; otherwise the typed overload
                // compares all three fields.
                return other is MaterialKey && Equals((MaterialKey)other);
            }

            public bool Equals(MaterialKey other)
            {
                return _textureName == other._textureName && _maskName == other._maskName && _clipping == other._clipping;
            }

            public override int GetHashCode()
            {
                // Computes ((13*7 + texture hash)*7 + mask hash)*7 + clipping hash; equal keys
                // give equal hashes since both use the same fields.
                var hashTable = 13;
                hashTable = hashTable * 7 + _textureName.GetHashCode();
                hashTable = hashTable * 7 + _maskName.GetHashCode();
                hashTable = hashTable * 7 + _clipping.GetHashCode();
                return hashTable;
            }
        }

    }
}
