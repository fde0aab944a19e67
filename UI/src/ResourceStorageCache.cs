using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps what the client takes out of asset bundles and needs after they are unloaded: the map
/// chunks of the current galaxy map and which map mesh it uses, and the material of the promo
/// atlas. One lives in the start scene and survives scene switches.
/// </summary>
public class ResourceStorageCache : MonoBehaviour
{
    public static ResourceStorageCache Instance { get; private set; }

    public Material PromoAtalsMaterial;

    /// <summary>
    /// The galaxy map mesh of the current map type; 0 is the old mesh.
    /// </summary>
    public int CurrentMapMesh { get; set; }

    public List<MapChunkData> MapChunks { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        MapChunks = new List<MapChunkData>();
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}

/// <summary>
/// The bytes of one galaxy map chunk, under its asset name ("{map}_MapChunk_{y}_{x}").
/// </summary>
public class MapChunkData
{
    public readonly string name;
    public readonly byte[] data;

    public MapChunkData(string name, byte[] data)
    {
        this.name = name;
        this.data = data;
    }
}
