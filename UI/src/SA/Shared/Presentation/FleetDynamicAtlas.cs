/*
 * Packs camera snapshots into square tiles of a shared texture and maps an int hash to the tile
 * that holds it. StoreInAtlas reuses the tile of a known hash or takes the first free one. It can
 * also render the camera into a pooled RenderTexture and copy the centred region into that grid
 * cell, either in Texture or in the parallel TextureFX. Each render moves a RenderTexture from
 * RenderTexturePool to UsedRenderTexturePool, and RePoolRenderTextures moves them back.
 * HashToIndex is rebuilt lazily by Init from the two parallel lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SA.Shared.Presentation
{
   [Serializable]
    public class FleetDynamicAtlas 
    {
        [NonSerialized]
        public Stack<RenderTexture> RenderTexturePool;
        [NonSerialized]
        public Stack<RenderTexture> UsedRenderTexturePool;
        
        public Texture2D Texture;
        public Texture2D TextureFX;
        /// <summary>
        /// One flag per grid cell, indexed row-major; true means the tile belongs to a hash.
        /// </summary>
        public bool[] Occupied;
        public int TileResolution;
        public int GridResolution;
        /// <summary>
        /// Set by every render and cleared only by RePoolRenderTextures, so a caller can tell that
        /// used render textures are waiting to return to the pool.
        /// </summary>
        public bool RepoolReqired;
        public Dictionary<int,int> HashToIndex;
        /// <summary>
        /// Parallel to HashToIndexValues; Init pairs entry i of each list, so the values list must
        /// be at least as long.
        /// </summary>
        public List<int> HashToIndexKeys;
        public List<int> HashToIndexValues;

        [UnityEngine.SerializeField]
        Material _material;
        
        [UnityEngine.SerializeField]
        int _cameraResolution;
        
        /// <summary>
        /// Not serialized, so after deserialization it reads false and the first GetAtlasIndex or
        /// StoreInAtlas call rebuilds the dictionary.
        /// </summary>
        [System.NonSerialized] 
        bool _inited;
        
        public FleetDynamicAtlas(int resolution, Material material, 
            int cameraResolution, int renderTextureStackPoolCount , int textureSize)
        {
            Texture = new Texture2D(textureSize,textureSize);
            TextureFX = new Texture2D(textureSize,textureSize);
            // Clears both textures to fully transparent so unused tiles show nothing.
            Color[] buffer =new Color[textureSize * textureSize];
            for (int i=0; i< textureSize * textureSize; i++)
            {
                buffer[i] = new Color(0,0,0,0);
            }
            Texture.SetPixels(buffer);
            TextureFX.SetPixels(buffer);
            
            TileResolution = resolution;
            // Tiles per row and column, e.g. textureSize 1024 with resolution 128 gives 8, so 64
            // cells.
            GridResolution = textureSize / resolution;
            _cameraResolution = cameraResolution;
            Occupied =new bool[GridResolution * GridResolution];
            // Copies the material so each atlas binds its own textures without changing the shared
            // source material.
            _material = new Material(material);
            _material.name = "Material " + resolution;
            _material.SetTexture("_MainTex", Texture);
            _material.SetTexture("_FXMasksTex", TextureFX);
            
            RenderTexturePool  = new Stack<RenderTexture>();
            UsedRenderTexturePool = new Stack<RenderTexture>();

            for(int i=0; i< renderTextureStackPoolCount; i++)
            {
                var rt = new RenderTexture(cameraResolution, cameraResolution, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
                rt.antiAliasing = 4;
                rt.Create();
                RenderTexturePool.Push(rt);
            }
            Init();
        }
        /// <summary>
        /// Tile size as a fraction of the camera capture, e.g. 128 / 256 = 0.5.
        /// </summary>
        public float TileToCamera
        {
            get
            {
                return (float)TileResolution / _cameraResolution;
            }
        }
        public Material GetMaterial()
        {
            return _material;
        }
        public bool HasFreeSpace()
        {
            // Linear scan; false once every cell is occupied.
            return Occupied.Any(x => x == false);
        }
        public void ReleaseAtlasIndex(int index)
        {
            // Only frees the slot; the hash stays in HashToIndex, so storing the same hash again
            // reclaims this tile without re-rendering.
            Occupied[index] = false;
        }
        public void RePoolRenderTextures()
        {
            while (UsedRenderTexturePool.Count > 0)
            {
                RenderTexturePool.Push(UsedRenderTexturePool.Pop());
            }
            RepoolReqired = false;
        }
        private void MakeRender(Camera camera, Texture2D texture, int index)
        {
            // Grows the pool on demand, so a render never fails for lack of a texture.
            if (RenderTexturePool.Count == 0)
            {
                var addRt = new RenderTexture(_cameraResolution, _cameraResolution, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Default);
                addRt.antiAliasing = 4;
                addRt.Create();
                RenderTexturePool.Push(addRt);
            }
            var rt = RenderTexturePool.Pop();
            UsedRenderTexturePool.Push(rt);
            RepoolReqired = true;
            camera.enabled = true; 
            camera.targetTexture = rt;
            // ReadPixels copies from the active render texture, so this must be set before the
            // copy.
            RenderTexture.active = rt;
            camera.Render();
            // The camera image is larger than a tile, so only the centred square is copied: camera
            // 256 and tile 128 give readOffset 64.
            int halfTileSize = TileResolution / 2;
            int halfCameraRes = _cameraResolution / 2;
            int readOffset = halfCameraRes - halfTileSize;
            var xy = IndexToXy(index);
            // Destination is in pixels: index 10 on an 8-wide grid is cell (2,1), written at
            // (256,128) for 128-pixel tiles; Apply uploads the change.
            texture.ReadPixels(new Rect(readOffset, readOffset, TileResolution, TileResolution), Mathf.RoundToInt(xy.x) * TileResolution, Mathf.RoundToInt(xy.y) * TileResolution);            texture.Apply();
            camera.targetTexture = null;
            camera.enabled = false;

        }
        public void Init()
        {
            HashToIndex = new Dictionary<int, int>();
            RenderTexturePool = RenderTexturePool ?? new Stack<RenderTexture>();
            UsedRenderTexturePool = UsedRenderTexturePool ?? new Stack<RenderTexture>();
            if (HashToIndexKeys != null &&  HashToIndexKeys.Count > 0)
            {
                for(int i=0; i< HashToIndexKeys.Count; i++)
                {
                    HashToIndex.Add(HashToIndexKeys[i], HashToIndexValues[i]);
                }
            }
            _inited = true;
        }
        public int GetAtlasIndex(int hash)
        {
            if(!_inited) Init();
            if (HashToIndex.ContainsKey(hash)) return HashToIndex[hash];
            return -1;
        }
        public int StoreInAtlas(Camera camera, int hash, bool fxLayer = false,bool bypassRender = true)
        {
            if (!_inited) Init();
            if (!fxLayer)
            {
                // A known hash keeps its old tile and pixels, even after a release.
                if (HashToIndex.ContainsKey(hash))
                {
                    Occupied[HashToIndex[hash]] = true;
                    return HashToIndex[hash];
                }
                
                for (int i = 0; i < Occupied.Length; i++)
                {
                    if (!Occupied[i])
                    {
                        if (!bypassRender) MakeRender(camera, Texture, i);
                        // A freed cell can still be mapped from an earlier hash; that stale entry
                        // is dropped so each index maps from one hash.
                        if (HashToIndex.ContainsValue(i)) HashToIndex.Remove(HashToIndex.FirstOrDefault(q => q.Value == i).Key);
                        Occupied[i] = true;
                        HashToIndex.Add(hash, i);
                        return i;
                    }
                }
            }
            else
            {
                // The FX layer writes into the tile already assigned to this hash, so a plain
                // StoreInAtlas call must come first or the lookup throws.
                int i1 = HashToIndex[hash];
                if (!bypassRender) MakeRender(camera, TextureFX, i1); 
                return i1;
            }

            // Reached only when every cell is occupied.
            return -1;
        }
        public Vector2 IndexToXy(int index)
        {
            // Row is index / GridResolution, e.g. index 10 with grid 8 gives row 1 and column 2.
            var y = index / GridResolution % GridResolution;
            return new Vector2(index % GridResolution, y);
        }
    }
}
