/*
 * Planet visual settings configured in the inspector. Awake indexes the serialized planet options
 * by visual type so that GetPlanetVisualOptions can look them up; a lookup made before Awake finds
 * nothing. Ring angles are picked for each planet from a serialized array, using an index the
 * resolver derives from the planet id.
 */
using System;
using System.Collections.Generic;
using SA.Shared.Logic.Modules.World.GalaxyLogic;
using SA.Shared.Logic.Modules.World.MapLogic;
using UnityEngine;

namespace Game.GlobalMode
{
    public class MapVisualSettings : MonoBehaviour
    {
        [SerializeField] private PlanetVisualOptions[] _planetVisualOptions;

        /// <summary>
        /// Filled in Awake and keyed by each option's VisualType.
        /// </summary>
        private Dictionary<int, PlanetVisualOptions> _planetOptionsByVisualType =
            new Dictionary<int, PlanetVisualOptions>();

        [SerializeField]
        private Vector3[] _ringEulerAngles = {
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0),
            new Vector3(0, 0, 0)
        };

        private void Awake()
        {
            foreach (PlanetVisualOptions planetVisualOption in _planetVisualOptions)
            {
                // Dictionary.Add throws when two serialized entries share a VisualType, which
                // stops Awake partway through the array.
                _planetOptionsByVisualType.Add(planetVisualOption.VisualType, planetVisualOption);
            }
        }

        public PlanetVisualOptions GetPlanetVisualOptions(int type)
        {
            PlanetVisualOptions visualOptions;
            // An unknown type leaves visualOptions null, and that null is returned, so callers
            // must handle it.
            _planetOptionsByVisualType.TryGetValue(type, out visualOptions);

            return visualOptions;
        }

        public Vector3 GetRingEulerAngles(PlanetId id)
        {
            // With the default four entries, the bounds passed to the resolver are 0 and 3.
            int diff = EntityInfoStaticResolver.GenerateInt(id, 0, _ringEulerAngles.Length - 1);

            return _ringEulerAngles[diff];
        }

        /// <summary>
        /// A min/max pair that is set only through serialization and exposed read-only.
        /// </summary>
        [Serializable]
        public class SizeRange
        {
            [SerializeField] private float _min;
            [SerializeField] private float _max;

            public float Min
            {
                get { return _min; }
            }

            public float Max
            {
                get { return _max; }
            }
        }

        [Serializable]
        public enum PlanetEffectType
        {
            None,
            Ring,
        }

        /// <summary>
        /// One entry per planet visual type, holding its effect kind, effect material, size range
        /// and offsets; all values come from the inspector and are read-only in code.
        /// </summary>
        [Serializable]
        public class PlanetVisualOptions
        {
            [SerializeField] private int _visualType;
            [SerializeField] private PlanetEffectType _effectType;
            [SerializeField] private Material _effectMaterial;
            [SerializeField] private SizeRange _sizeRange;
            [SerializeField] private Vector2 _offsets;

            public int VisualType
            {
                get { return _visualType; }
            }

            public PlanetEffectType EffectType
            {
                get { return _effectType; }
            }

            public Material EffectMaterial
            {
                get { return _effectMaterial; }
            }

            public SizeRange SizeRange
            {
                get { return _sizeRange; }
            }

            public Vector2 Offsets
            {
                get { return _offsets; }
            }
        }
    }
}
