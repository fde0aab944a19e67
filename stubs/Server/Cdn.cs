// Stand-in for the game's CDN: each folder under stubs/Server/Cdn is one bundle, its files the
// named assets in it, and further bundles (the map) are added from data at start. A bundle goes out
// as a plain zip archive of its assets (entry name = asset file name); the manifest is the JSON list
// that the client's BundleProvider reads (Name, Url, Version, Md5, Resources, Size).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace StandInServer
{
    public sealed class Cdn
    {
        private sealed class Bundle
        {
            public string Name;
            public int Version;
            public string Md5;
            public List<string> Resources;
            public byte[] Data;
        }

        private readonly Dictionary<string, Bundle> _bundles = new Dictionary<string, Bundle>();

        /// <summary>
        /// Adds every folder under root as a bundle of the files in it.
        /// </summary>
        public void AddFolders(string root)
        {
            if (!Directory.Exists(root))
                return;
            foreach (var dir in Directory.GetDirectories(root).OrderBy(d => d, StringComparer.Ordinal))
            {
                var assets = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                    .ToDictionary(Path.GetFileName, File.ReadAllBytes);
                Add(Path.GetFileName(dir), assets);
            }
        }

        /// <summary>
        /// assets: file name (asset name plus extension) to contents.
        /// </summary>
        public void Add(string name, IDictionary<string, byte[]> assets)
        {
            byte[] data;
            using (var stream = new MemoryStream())
            {
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    foreach (var asset in assets.OrderBy(a => a.Key, StringComparer.Ordinal))
                    {
                        var entry = zip.CreateEntry(asset.Key, CompressionLevel.Optimal);
                        // A fixed time keeps the archive (and its version) the same for the same assets.
                        entry.LastWriteTime = new DateTimeOffset(2000, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        using (var entryStream = entry.Open())
                            entryStream.Write(asset.Value, 0, asset.Value.Length);
                    }
                }
                data = stream.ToArray();
            }

            var md5 = MD5.HashData(data);
            lock (_bundles)
            {
                _bundles[name] = new Bundle
                {
                    Name = name,
                    Version = BitConverter.ToInt32(md5, 0) & 0x7FFFFFFF,
                    Md5 = Convert.ToHexString(md5).ToLowerInvariant(),
                    Resources = assets.Keys.Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToList(),
                    Data = data,
                };
            }
        }

        /// <summary>
        /// The manifest: one entry per bundle; Url is the bundle's file name, to which the client
        /// adds the CDN address and the version.
        /// </summary>
        public string Manifest()
        {
            lock (_bundles)
            {
                return JsonConvert.SerializeObject(_bundles.Values.OrderBy(b => b.Name, StringComparer.Ordinal).Select(b => new
                {
                    b.Name,
                    Url = b.Name + ".unity3d",
                    b.Version,
                    b.Md5,
                    b.Resources,
                    Size = (long)b.Data.Length,
                }), Formatting.Indented);
            }
        }

        /// <summary>
        /// A bundle by the file name the client asks for: {Name}.{Version}.unity3d (or {Name}.unity3d).
        /// </summary>
        public byte[] Get(string fileName)
        {
            if (!fileName.EndsWith(".unity3d", StringComparison.Ordinal))
                return null;
            var stem = fileName.Substring(0, fileName.Length - ".unity3d".Length);
            lock (_bundles)
            {
                if (_bundles.TryGetValue(stem, out var bundle))
                    return bundle.Data;
                var dot = stem.LastIndexOf('.');
                if (dot > 0 && _bundles.TryGetValue(stem.Substring(0, dot), out bundle)
                    && stem.Substring(dot + 1) == bundle.Version.ToString())
                    return bundle.Data;
            }
            return null;
        }
    }
}
