/*
 * Registers solar systems with the client map by loading the map chunks around the view.
 * UpdateViewRect enlarges the view, maps its four corners to chunk coordinates, and reads any
 * chunk that is not yet recorded and not yet in the map. AddChunk then adds each of that chunk's
 * solars to the map. A static list of recorded coordinates is shared with IsChunkLoaded and
 * AddChunk.
 */
using System;
using System.Collections.Generic;
using Client;
using Core.ErrorHandling;
using Game.GlobalMode.Behaviour.Controllers.Providers.Base;
using Game.GlobalMode.Helpers;
using SA.Common.Misc;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Game.GlobalMode.Behaviour.Controllers.Providers.Entities
{
    public class SolarsLoadProvider : BaseMapProvider
    {
        /// <summary>
        /// A reused buffer for the four corners, overwritten on every call.
        /// </summary>
        private readonly PlanetId[] _points = new PlanetId[4];
        public SolarsLoadProvider() : base (MapProviderType.SolarLoad)
        {
        }

        public override void UpdateViewRect(Rect tiledRect)
        {
            var entry = GameClient.Instance.Map;
            // The factors of 2 in both directions mean the corners fall in chunks beyond the
            // visible rectangle.
            var expandedTiledRect = Game.GlobalMode.Helpers.MapUtils.ScaleRect(tiledRect.ToSharedRect(), 2f, 2f);

            // Corners are truncated to short grid coordinates, so a Left of 12.7 becomes X 12.
            // Only the chunks under these four points are examined.
            _points[0] = new PlanetId { X = (short)expandedTiledRect.Left, Y = (short)expandedTiledRect.Top };
            _points[1] = new PlanetId { X = (short)expandedTiledRect.Left, Y = (short)expandedTiledRect.Bottom };
            _points[2] = new PlanetId { X = (short)expandedTiledRect.Right, Y = (short)expandedTiledRect.Top };
            _points[3] = new PlanetId { X = (short)expandedTiledRect.Right, Y = (short)expandedTiledRect.Bottom };

            foreach (var point in _points)
            {
                var coordByPlanetId = entry.GetChunkCoordByPlanetId(point);
                // A coordinate outside the Chunks array is reported silently and that corner is
                // skipped, so GetChunk is never given an out-of-bounds index.
                var firstCheck = coordByPlanetId.X >= 0 && coordByPlanetId.X < entry.Chunks.GetLength(0);
                var secondCheck = coordByPlanetId.Y >= 0 && coordByPlanetId.Y < entry.Chunks.GetLength(1);
                if (!firstCheck || !secondCheck)
                {
                    GameError.Silent(GameErrorType.Excp, "Solars Load", "Chunks dimensions: " + coordByPlanetId.X + " : " + coordByPlanetId.Y + " out of range");
                    continue;
                }

                var chunk = entry.GetChunk(coordByPlanetId.X, coordByPlanetId.Y);

                // The coordinate is recorded before the null check, so a chunk already held by the
                // map counts as loaded without being read. Several corners in one chunk are
                // handled only once.
                if (!LoadedChunks.Contains(coordByPlanetId))
                {
                    LoadedChunks.Add(coordByPlanetId);
                    if (chunk == null)
                    {
                        MapChunk c = entry.MapChunkProvider.ReadChunk(coordByPlanetId);
                        AddChunk(c, coordByPlanetId);
                    }
                }
            }
        }

        /// <summary>
        /// Because the list is static, every instance shares it. This class only ever adds entries,
        /// so each chunk coordinate is read at most once.
        /// </summary>
        private static readonly List<PlanetId> LoadedChunks = new List<PlanetId>();

        public static bool IsChunkLoaded(PlanetId chunkId)
        {
            return LoadedChunks.Contains(chunkId);
        }
        public static void AddChunk(MapChunk chunk, PlanetId chunkId)
        {
            // A chunk without solars returns without being recorded here.
            if (chunk.Solars == null)
                return;

            foreach (var solar in chunk.Solars)
            {
                GameClient.Instance.Map.AddSolarInfo(solar, chunkId);
            }
            if (!LoadedChunks.Contains(chunkId))
            {
                LoadedChunks.Add(chunkId);
            }
        }
    }
}
