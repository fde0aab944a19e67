// Stand-in for the game's servers: the map bundle map_{MapType} that the client downloads, made
// from the stand-in's map: {MapType}_Manifest (the shared MapStorageManifest as JSON) and one
// {MapType}_MapChunk_{j}_{i} per chunk of the map, packed as the client's EmbeddedChunksProvider
// unpacks it (FileUtils CLZF2).
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using SA.Common.IO;
using SA.ParamsManager;

namespace StandInServer
{
    public sealed partial class Host
    {
        partial void AddMapBundle()
        {
            var map = _world.Map;
            var type = _world.Data.MapType;
            var manifest = new MapStorageManifest
            {
                MapHash = map.Hash,
                // The client reads chunk _j_i for j below Height and i below Width: Chunks[j, i].
                Height = map.Chunks.GetLength(0),
                Width = map.Chunks.GetLength(1),
                MapType = int.TryParse(type, out var number) ? number : 0,
            };
            var assets = new Dictionary<string, byte[]>
            {
                [type + "_Manifest.json"] = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(manifest)),
            };
            for (var j = 0; j < manifest.Height; j++)
            {
                for (var i = 0; i < manifest.Width; i++)
                    assets[type + "_MapChunk_" + j + "_" + i + ".bytes"] = FileUtils.CompressCLZF2(map.Chunks[j, i]);
            }
            _cdn.Add("map_" + type, assets);
            Log.Write("main", "map bundle map_" + type + ": " + (assets.Count - 1) + " chunks");
        }
    }
}
