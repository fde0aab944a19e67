/*
 * Moves a planet's diffuse texture offset to one of eight cells in a two-column, four-row sheet
 * chosen by type number, and does this in the editor as well.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.GlobalMode.Visual.MaterialsController
{
    [ExecuteInEditMode]
    public class PlanetMaterial : MonoBehaviour
    {
        private int _currentType = 1;

        /// <summary>
        /// Types 1–4 use the left column and 5–8 the right, stepping 0.25 in y; any other number
        /// makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<int, Vector2> _offsets =
            new Dictionary<int, Vector2>
            {
                {1, new Vector2(0, 0)},
                {2, new Vector2(0, 0.25f)},
                {3, new Vector2(0, 0.50f)},
                {4, new Vector2(0, 0.75f)},
                {5, new Vector2(0.5f, 0)},
                {6, new Vector2(0.5f, 0.25f)},
                {7, new Vector2(0.5f, 0.50f)},
                {8, new Vector2(0.5f, 0.75f)}
            };

        public int CurrentType
        {
            get { return _currentType; }
        }

        public void UpdateType(int newType)
        {
            this._currentType = newType;
            // Renderer.material gives this renderer its own material instance, so other objects
            // using the shared material keep their offset.
            GetComponent<Renderer>().material.SetTextureOffset("_DiffTex",
                _offsets[_currentType]);
        }
    }
}
