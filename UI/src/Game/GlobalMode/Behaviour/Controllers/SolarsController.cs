/*
 * Keeps one solar globe object per solar inside a view rectangle, keyed by solar id.
 * UpdateSolarsStatic removes globes whose position falls outside the rectangle, then creates
 * globes for map solars inside it that are not yet present. Globes kept across both steps are left
 * untouched. Objects are placed and removed through the mode controller's Objects, and
 * RemoveAllEntities empties the set.
 */
using System.Collections;
using System.Collections.Generic;
using Core;
using Game.GlobalMode.Helpers;
using Game.GlobalMode.Objects.Entities;
using Game.GlobalMode.Visual;
using SA.Shared.Client;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using SA.Shared.Logic.Transferable.MapLogic;
using SA.Shared.Logic.Utilities;
using UnityEngine;
using Solar = SA.Shared.Logic.Transferable.MapLogic.SolarInfo;

namespace Game.GlobalMode.Behaviour.Controllers
{
    public class SolarsController
    {
        /// <summary>
        /// This holds the only references used to remove globes, so each globe placed here must be
        /// removed through this controller.
        /// </summary>
        private readonly Dictionary<PlanetId, SolarGlobe> _mapSolars = new Dictionary<PlanetId, SolarGlobe>();
        private readonly ModeController _controller;
        public IEnumerable<SolarGlobe> SolarGlobes => _mapSolars.Values;
        public SolarsController(ModeController controller)
        {
            _controller = controller;
        }

        public void CreateSolarsInRect(Rect viewRect)
        {
            // The list comes from the shared pool and is pushed back at the end of the method so
            // it can be reused.
            var solarsInfoList = MainApplication.Instance.Pool.SolarsInfosListPool.Pop();
            GameClient.Instance.Map.GetSolarsInRect(ref solarsInfoList, viewRect);
            if (solarsInfoList == null) return;

            foreach (Solar sInfo in solarsInfoList)
            {
                var solarId = sInfo.SolarId;

                // Solars already shown are skipped, so repeated calls with overlapping rectangles
                // never place a duplicate.
                if (_mapSolars.ContainsKey(solarId))
                    continue;

                var pos = sInfo.Position.ToVec2();
                var solarGlobe = _controller.Objects.PlaceSolar(pos, solarId);

                solarGlobe.Init(_controller, solarId, sInfo);

                _mapSolars.Add(solarId, solarGlobe);
            }
            MainApplication.Instance.Pool.SolarsInfosListPool.Push(solarsInfoList);
        }
        public void UpdateSolarsStatic(Rect viewRect)
        {
            RemoveSolarsOutOfRect(viewRect);
            // Removal runs first, so the create step only adds what is missing in the new
            // rectangle.
            CreateSolarsInRect(viewRect);
        }

        public void RemoveSolarsOutOfRect(Rect viewRect)
        {
            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws. The list is allocated only when something must go.
            List<PlanetId> launchedSolars = null;
            foreach (var kvp in _mapSolars)
            {
                if (!MapUtils.Contains(ref viewRect, kvp.Value))
                {
                    if (launchedSolars == null)
                        launchedSolars = new List<PlanetId>();
                    launchedSolars.Add(kvp.Key);
                }
            }

            if (launchedSolars != null)
            {
                foreach (PlanetId planet in launchedSolars)
                {
                    _controller.Objects.RemoveSun(_mapSolars[planet]);
                    _mapSolars.Remove(planet);
                }
            }
        }

        public void RemoveAllEntities()
        {
            foreach (var sunGameObj in _mapSolars)
                _controller.Objects.RemoveSun(sunGameObj.Value);

            // The dictionary is cleared after the loop for the same enumeration reason.
            _mapSolars.Clear();
        }
    }
}
