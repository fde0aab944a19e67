/*
 * Serves map chunks for one map id. The constructor reads a JSON manifest from a file under
 * persistentDataPath, and IsUpToDate compares that manifest's hash with a requested hash.
 * ReadChunk instead takes the chunk bytes from ResourceStorageCache's MapChunks by name and
 * decompresses them with CLZF2.
 */
using Core.Storage;
using SA.Common.IO;
using SA.Common.SharedProviders;
using SA.ParamsManager;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Client.ParamsLoader
{
	public class EmbeddedChunksProvider : IMapChunkProvider
	{
		readonly MapStorageManifest _manifest;
		readonly string _rootPath;
        string _mapID;

		public EmbeddedChunksProvider(string mapId)
		{
			_rootPath = Application.persistentDataPath + "/EmbeddedMap/" + mapId;
			var bytes = _rootPath + "_Manifest.bytes";
			var manifestContents = AppFilesAccessor.ReadString( bytes );
			_manifest = SharedJson.Deserialize<MapStorageManifest>( manifestContents );
            _mapID = mapId;
		}

		public bool IsUpToDate(int hash)
		{
			// The manifest hash must equal the requested hash; with no manifest this is
			// false.
			return _manifest != null && _manifest.MapHash == hash;
		}

		string FormId(PlanetId chunkId)
		{
			return string.Format("_MapChunk_{0}_{1}.bytes", chunkId.X, chunkId.Y);
		}

		public MapChunk ReadChunk(PlanetId chunkId)
		{
			var path = _rootPath + FormId(chunkId);
			byte[] data = null;
            foreach (MapChunkData chunk in ResourceStorageCache.Instance.MapChunks)
            {
                // Names take the form mapId_MapChunk_X_Y; for example, map "m1" and chunk (3,4)
                // match "m1_MapChunk_3_4". The loop does not stop at the first match, so the last
                // matching entry wins.
                if (chunk.name == _mapID + "_MapChunk_" + chunkId.X + "_" + chunkId.Y)
                {
                    data = chunk.data;
                }
            }

			// When no entry matches, data is still null at this point and is passed on as it is.
			return FileUtils.DecompressCLZF2<MapChunk>( data );
		}
	}
}
