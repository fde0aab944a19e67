/*
 * A scene component that holds the building layout descriptions and builds a fixed list of pipe
 * descriptions for the environment. The Buildings list is filled in through the inspector, since
 * BuildingDescription, BuildingObjectInfo and PipeObjectInfo are all serializable.
 * GetPipesDictionary pairs each value of the Pipes enum, in declaration order, with the hardcoded
 * dependency list and position at the same index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#region

using Game.LocalMode.Behaviour.Buildings;

#endregion

namespace Core.Utilities.Other
{
    public class EnvironmentTemplate : MonoBehaviour
    {
        /// <summary>
        /// Edited in the Unity inspector; each entry gives one building's placement and its visual
        /// parts.
        /// </summary>
        public List<BuildingDescription> Buildings;

        /// <summary>
        /// Despite the name it returns a list with one entry per Pipes value, and it builds new
        /// lists on every call.
        /// </summary>
        public static List<PipeObjectInfo> GetPipesDictionary()
        {
            // The entry at index n belongs to the nth Pipes value, so the order matters; the
            // dependency lists below follow the same rule.
            List<Vector3> pipesPositions = new List<Vector3>
                {
                    new Vector3(-188.49f, 12.78f, -67.96f),
                    new Vector3(-180.54f, 9.93f, -60.22f),
                    new Vector3(-207.27f, 3.30f, -5.94f),
                    new Vector3(-99.86f, 12.15f, 4.79f),
                    new Vector3(-90.41f, 27.12f, 52.78f),
                    new Vector3(20.86f, -12.37f, -162.87f),
                    new Vector3(-11.30f, 13.8f, -22.70f),
                    new Vector3(-20.85f, 25.64f, 40.78f),
                    new Vector3(28.53f, 25.03f, 41.26f),
                    new Vector3(147.21f, 18.35f, -105.48f),
                };

            List<List<BuildingVisualType>> pipesDependances =
                new List<List<BuildingVisualType>>
                    {
                        // From bunker to MissionControlCenter
                        new List<BuildingVisualType>
                            {BuildingVisualType.Bunker, BuildingVisualType.MissionControlCenter},
                        // From bunker to OreStorage
                        new List<BuildingVisualType>
                            {BuildingVisualType.Bunker, BuildingVisualType.OreStorage},
                        // From bunker to StarGate
                        new List<BuildingVisualType>
                            {BuildingVisualType.Bunker, BuildingVisualType.StarGate},
                        // From bunker to Spaceport and AncillRing
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.Bunker, BuildingVisualType.Spaceport,
                                BuildingVisualType.AnsibleRing
                            },
                        // From AncillRing
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.AnsibleRing
                            },
                        // From PolimerStorage to CyberPlant
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.PolymerStorage, BuildingVisualType.CyberPlant
                            },
                        // From Spaceport 
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.Spaceport
                            },
                        // From Spaceport to AncillRing
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.Spaceport, BuildingVisualType.AnsibleRing
                            },
                        // From Spaceport to ScienceBlock
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.Spaceport, BuildingVisualType.ScienceBlock
                            },
                        // From AMGenerator to AMStorage 
                        new List<BuildingVisualType>
                            {
                                BuildingVisualType.AMGenerator, BuildingVisualType.AMStorage
                            },
                    };

            // The query shares this counter: the let clause reads pipesDependances[i] and the
            // position then reads pipesPositions[i++], so both lookups use the same index before
            // it advances. For the third Pipes value, i is 2 in both. A Pipes enum with more than
            // ten values would throw ArgumentOutOfRangeException, and ToList runs the query once,
            // so the counter is not reused.
            var i = 0;

            // Every pipe gets the same scale of 100 on each axis.
            return (from object pipe in Enum.GetValues(typeof (Pipes))
                    select (Pipes) pipe
                    into p let cPipes = pipesDependances[i] select new PipeObjectInfo(p, cPipes, pipesPositions[i++],
                             new Vector3(100f, 100f, 100f))).ToList();
        }

        /// <summary>
        /// Serializable so that Unity can store it in the Buildings list; the constructor does not
        /// set SearchTemplate, which keeps its default unless assigned.
        /// </summary>
        [Serializable]
        public class BuildingDescription
        {
            public BuildingVisualType Id;
            public Vector3 Position;
            public Vector3 OvertipPosition;
            public string SearchTemplate;

            public List<BuildingObjectInfo> Infos;

            public BuildingDescription(BuildingVisualType id, Vector3 position, Vector3 overtipPosition, List<BuildingObjectInfo> infos)
            {
                Id = id;
                Position = position;
                OvertipPosition = overtipPosition;
                Infos = infos;
            }
        }

        /// <summary>
        /// One visual part of a building, with its item type, the materials for its base and its
        /// shadow, and its scale.
        /// </summary>
        [Serializable]
        public class BuildingObjectInfo
        {
            public BaseItemType Type;
            public Material BaseMaterial;
            public Material ShadowMaterial;
            public Vector3 Scale;

            public BuildingObjectInfo(BaseItemType type, Material baseMaterial, Material shadowMaterial, Vector3 scale)
            {
                Type = type;
                BaseMaterial = baseMaterial;
                ShadowMaterial = shadowMaterial;
                Scale = scale;
            }
        }

        /// <summary>
        /// Dependancies holds the building types listed for this pipe in GetPipesDictionary's
        /// table.
        /// </summary>
        [Serializable]
        public class PipeObjectInfo
        {
            public Pipes Id;
            public List<BuildingVisualType> Dependancies;
            public Vector3 Position;
            public Vector3 Scale;

            public PipeObjectInfo(Pipes id, List<BuildingVisualType> dependancies, Vector3 position, Vector3 scale)
            {
                Id = id;
                Dependancies = dependancies;
                Position = position;
                Scale = scale;
            }
        }
    }
}
