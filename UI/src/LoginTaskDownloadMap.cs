/*
 * Loads the map for the verified session. It reads the map type from the stored verification
 * result, requests that map's manifest asset, and saves the manifest bytes under
 * persistentDataPath/EmbeddedMap. It then collects every map chunk into ResourceStorageCache and
 * unloads the map bundle. Result is set only in the asset callback, and the constructor's timeout
 * is passed to the base task.
 */
using System;
using Core;
using Core;
using SA.Resources;
using UnityEngine;
using Core.SceneLoader.TaskManager;
using Core.Storage;
using Object = UnityEngine.Object;
using SA.Common.Resources;
using SA.Common.SharedProviders;
using SA.ParamsManager;
using SA.Shared.Logic.Transferable;

public class LoginTaskDownloadMap : BaseConnectTaskWithResult
{
    #region Variables

    private string _map;
    #endregion

    #region Constructors

    public LoginTaskDownloadMap(float timeout) : base(timeout)
    {
    }
    #endregion

    #region Methods
    
    public override void Enter()
    {
        base.Enter();
        // VerificationResult is set by LoginTaskConnectAndVerify, which must run before this task.
        _map = MainApplication.Instance.VerificationResult.MapType;
        AppFilesAccessor.CreateDirectoryIfNotExist(Application.persistentDataPath + "/EmbeddedMap");
        string mapString = $"{_map}_Manifest";
        // The request completes asynchronously, and OnTextAssetLoaded carries on the work.
        ResourcesAwaiter.Instance.GetResource<TextAsset>(mapString, OnTextAssetLoaded, MainApplication.Instance.gameObject);
    }
    
    private void OnTextAssetLoaded(IResource<UnityEngine.TextAsset> resource)
    {
        OnLoadBundle(resource.Asset);
        MapStorageManifest manifest = SharedJson.Deserialize<MapStorageManifest>(resource.Asset.text);
        ResourceStorageCache.Instance.CurrentMapMesh = manifest.MapType;
        // Chunks are read row by row, with j over Height and i over Width. For map M with Width 2
        // and Height 1, the names are M_MapChunk_0_0 and M_MapChunk_0_1. Each is appended to
        // MapChunks, so earlier entries stay.
        for (int j = 0; j < manifest.Height; j++)
        {
            for (int i = 0; i < manifest.Width; i++)
            {
                string chunkName = $"{_map}_MapChunk_{j}_{i}";
                ResourceStorageCache.Instance.MapChunks.Add(new MapChunkData(chunkName, ResourceStorage.Instance.Get<TextAsset>(chunkName).Asset.bytes));
            }
        }
        // The bundle name is "map_" plus the map type; chunks are read before it is unloaded.
        ResourceStorage.Instance.UnLoadBundle("map_"+_map);
        Result = TaskExecuteResult.Succeded;
    }
    
    private void OnLoadBundle(TextAsset assetBundle)
    {
        // A null asset is skipped and no file is written.
        if (assetBundle == null)
        {
            return;
        }
        AppFilesAccessor.SaveBytes($"{Application.persistentDataPath}/EmbeddedMap/{assetBundle.name}.bytes", assetBundle.bytes);
    }
    #endregion
}
