/*
 * Holds a directed graph of screens and finds the shortest chain of screens from the current
 * screen to a requested one. Nodes are ScreenTarget values: a screen type plus optional extra
 * info, such as a building or technology name, and an optional target id. The graph fills in
 * lazily: the first read of Map runs Init, which replaces the Technologies edges with one edge per
 * technology known to the game parameters. GetPathFromToScreen runs a breadth-first search over
 * these edges, matching the end screen without regard to the target id. ScreenTargetHelper renders
 * a target as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Utilities;
using Game.LocalMode.Behaviour.Buildings;
using QUATELOR.Screens;
using UI.NScreens.NBuildingScreen;
using UnityEngine;

namespace QUATELOR.Navigation
{
    public class NavigationMap
    {
        /// <summary>
        /// Set once Init has run, so the technologies entry is rebuilt only once per instance.
        /// </summary>
        bool _isInited;

        /// <summary>
        /// Keys are source screens and values are the screens reachable from them in one step. A
        /// screen that is not a key, such as Shop or Boosts, has no outgoing edges, so a search
        /// reaches it only as a last hop. The Technologies entry lists only Espionage until Init
        /// replaces it.
        /// </summary>
        private readonly Dictionary<ScreenTarget, List<ScreenTarget>> _map = new Dictionary<ScreenTarget, List<ScreenTarget>>
        {
            {
                new ScreenTarget(ScreenType.Base),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.CorporationMain),

                    new ScreenTarget(ScreenType.Building, BuildingVisualType.Bunker.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.CyberPlant.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.Spaceport.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.ScienceBlock.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.Radar.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.TWC.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.AnsibleRing.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.MissionControlCenter.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.StarGate.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.OreMine.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.OreStorage.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.PolymerFarm.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.PolymerStorage.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.AMGenerator.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.AMStorage.ToString()),
                    new ScreenTarget(ScreenType.Building, BuildingVisualType.EventHologram.ToString()),

                    new ScreenTarget(ScreenType.Technologies),

                    new ScreenTarget(ScreenType.FleetConstruction),

                    new ScreenTarget(ScreenType.Shop),

                    new ScreenTarget(ScreenType.BoostCategories),
                    new ScreenTarget(ScreenType.Boosts),

					new ScreenTarget(ScreenType.HyperBunker),

                    new ScreenTarget(ScreenType.Quests),

					new ScreenTarget(ScreenType.Twc),

					new ScreenTarget(ScreenType.GlobalMap),
                    new ScreenTarget(ScreenType.PlanetRegister),

                    new ScreenTarget(ScreenType.StarGate),

                    new ScreenTarget(ScreenType.Mcc),

                    new ScreenTarget(ScreenType.Messenger),
                }
            },
            {
                new ScreenTarget(ScreenType.GlobalMap),
                new List<ScreenTarget> { new ScreenTarget(ScreenType.Base) }
            },
            {
                new ScreenTarget(ScreenType.Technologies),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Technology, "Espionage")
                }
            },
            {
                new ScreenTarget(ScreenType.Quests),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Base)
                }
            },
            {
                new ScreenTarget(ScreenType.Quest),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Quests)
                }
            },
            {
                new ScreenTarget(ScreenType.Building, BuildingVisualType.Bunker.ToString()),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Base)
                }
            },

            {
                new ScreenTarget(ScreenType.EventRules),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Events)
                }
            },
            {
                new ScreenTarget(ScreenType.Events),
                new List<ScreenTarget>
                {
                    new ScreenTarget(ScreenType.Base)
                }
            },
        };

        /// <summary>
        /// Every internal read goes through Init first, so no lookup sees the placeholder
        /// technologies list.
        /// </summary>
        Dictionary<ScreenTarget, List<ScreenTarget>> Map
        {
            get
            {
                if (!_isInited)
                {
                    Init();
                }

                return _map;
            }
        }

        /// <summary>
        /// Can be called early to build the table ahead of time; later calls return at once.
        /// </summary>
        public void Init()
        {
            if (_isInited)
            {
                return;
            }

            List<ScreenTarget> technologiesTargets = new List<ScreenTarget>();
            // If the game parameters hold no technologies, the Technologies screen ends up with an
            // empty list and no technology screen can be reached.
            foreach (var techName in SA.Shared.Logic.Parameters.GameParameters.GameParams.Instance.Technologies.Keys)
            {
                technologiesTargets.Add(new ScreenTarget(ScreenType.Technology, techName));
            }
            
            _map[new ScreenTarget(ScreenType.Technologies)] = technologiesTargets;
            
            _isInited = true;
        }

        #region Getters

        /// <summary>
        /// Scans the entries with Equals instead of indexing the dictionary. A missing key gives a
        /// default pair whose Value is null, so the method returns null; a match returns a fresh
        /// copy that callers may change without touching the map.
        /// </summary>
        public List<ScreenTarget> GetAvailableScreenTransitions(ScreenTarget screenTarget)
        {
            var search = Map.FirstOrDefault(st => Equals(st.Key, screenTarget));
            return search.Value == null
                ? null
                : search.Value.ToList();
        }

        public List<ScreenTarget> GetPathToScreen(ScreenType to)
        {
            // The start is always the screen that is current now.
            return GetPathFromToScreen(CurrentScreenTarget(), new ScreenTarget(to));
        }

        public List<ScreenTarget> GetPathToScreen(ScreenTarget to)
        {
            return GetPathFromToScreen(CurrentScreenTarget(), to);
        }

        /// <summary>
        /// The current screen as the map keys it: a building screen with its building's name.
        /// </summary>
        private static ScreenTarget CurrentScreenTarget()
        {
            NBuildingScreen buildingScreen = QUATELORSystem.Instance.CurrentScreen as NBuildingScreen;
            // The target id is left null, so the start node matches a map key only when that key
            // has no target id either.
            return new ScreenTarget(QUATELORSystem.Instance.CurrentScreen.ScreenType, buildingScreen != null ? buildingScreen.BuildingName : null);
        }

        public List<ScreenTarget> GetPathFromToScreen(ScreenType from, ScreenType to)
        {
            return GetPathFromToScreen(new ScreenTarget(from), new ScreenTarget(to));
        }

        /// <summary>
        /// Breadth-first search by whole paths: each round extends every path by one edge, so the
        /// first path found has the fewest steps. Example from Quests to Building:Bunker: round one
        /// gives [Quests, Base]; round two extends it through Base's list, where Quests is already
        /// used and dropped, and finds [Quests, Base, Building:Bunker].
        /// </summary>
        public List<ScreenTarget> GetPathFromToScreen(ScreenTarget from, ScreenTarget to)
        {
            // Seeding with the start keeps any path from looping back through it.
            var usedScreens = new List<ScreenTarget> { from };

            List<List<ScreenTarget>> queue = new List<List<ScreenTarget>> {new List<ScreenTarget> {from}};
            while (queue.Count > 0)
            {
                // A snapshot of the current round, because the queue is refilled with the next
                // round inside the loop.
                List<List<ScreenTarget>> subQueue = queue.ToList();
                queue.Clear();

                foreach (var path in subQueue)
                {
                    List<ScreenTarget> availableScreenTransitions = GetAvailableScreenTransitions(path.Last());
                    
                    if (availableScreenTransitions == null)
                    {
                        continue;    
                    }
                    
                    // The transitions list is a copy, so this filter does not change the map.
                    availableScreenTransitions.RemoveAll(screen => usedScreens.Contains(screen));

                    foreach (var nextScreenTarget in availableScreenTransitions)
                    {
                        List<ScreenTarget> newPath = path.ToList();
                        newPath.Add(nextScreenTarget);
                        queue.Add(newPath);
                        // Other screens are marked used the first time they are reached and are
                        // extended only along that shortest path. The destination stays unmarked,
                        // so every path reaching it in the same round is kept.
                        if (!nextScreenTarget.CompareExceptTargetId(to))
                            usedScreens.Add(nextScreenTarget);
                    }
                }

                // The one-element starting path is never tested, so a result always has at least
                // two entries. Among paths of equal length, the first in queue order wins, which
                // follows the order of the map lists.
                foreach (var screenList in queue)
                {
                    var target = screenList.Last();
                    var contains = target.CompareExceptTargetId(to);
                    if (!contains)
                    {
                        continue;
                    }
                    
                    // The log line starts with a backslash and has one before each step's text.
                    var log = screenList.Aggregate(string.Empty, (current, screenTarget) => current + @"\" + UINavigationSystemHelper.ToLogString(screenTarget));
                    
                    uLogger.Log(log);
                    return screenList;
                }
            }
            // No path was found, or the start has no entry in the map.
            return null; 
        }

        #endregion
    }

    /// <summary>
    /// Identity of a screen in the navigation graph and the key type of the map. Equality compares
    /// all three fields.
    /// </summary>
    public class ScreenTarget : IEquatable<ScreenTarget>
    {
        public readonly ScreenType ScreenType;
        public readonly string ScreenAdditionalInfo;
        public readonly string TargetId;

        public ScreenTarget(ScreenType screenType, string screenAdditionalInfo = null, string targetId = null)
        {
            ScreenType = screenType;
            ScreenAdditionalInfo = screenAdditionalInfo;
            TargetId = targetId;
        }

        /// <summary>
        /// Matches by type and extra info only, so a goal with a target id is found through map
        /// entries that carry none.
        /// </summary>
        public bool CompareExceptTargetId(ScreenTarget other)
        {
            return ScreenType == other.ScreenType && string.Equals(ScreenAdditionalInfo, other.ScreenAdditionalInfo);
        }

        public bool Equals(ScreenTarget other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return ScreenType == other.ScreenType && string.Equals(ScreenAdditionalInfo, other.ScreenAdditionalInfo) && string.Equals(TargetId, other.TargetId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((ScreenTarget) obj);
        }

        /// <summary>
        /// The hash uses the same three fields as Equals, so equal targets hash alike. The
        /// unchecked block lets the multiply by 397 wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = (int) ScreenType;
                hashCode = (hashCode * 397) ^ (ScreenAdditionalInfo != null ? ScreenAdditionalInfo.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (TargetId != null ? TargetId.GetHashCode() : 0);
                return hashCode;
            }
        }
    }

    public static class ScreenTargetHelper
    {
        /// <summary>
        /// Building with "Bunker" and no target id gives "Building:Bunker " with a trailing space;
        /// a target id adds " :" and the id after the space.
        /// </summary>
        public static string ToText(this ScreenTarget screenTarget)
        {
            return $"{screenTarget.ScreenType}" +
                   $"{(screenTarget.ScreenAdditionalInfo != null ? ":" + screenTarget.ScreenAdditionalInfo : string.Empty)}" +
                   $" " +
                   $"{(screenTarget.TargetId != null ? ":" + screenTarget.TargetId : string.Empty)}";
        }
    }
}
