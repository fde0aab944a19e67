using System;
using UnityEngine;

namespace Game.LocalMode.Visual
{
    /// <summary>
    /// Holds hand-tuned local placements for the children of an object that is moved between
    /// buildings (the shared level-up wave and god light). Each set fits one building; the
    /// placements apply to the children in child order.
    /// </summary>
    public class FineChildPlacer : MonoBehaviour
    {
        [Serializable]
        public class ChildPlacement
        {
            public Vector3 LocalPosition;
            public Vector3 LocalEulerAngles;
            public Vector3 LocalScale = Vector3.one;
        }

        [Serializable]
        public class PlacementSet
        {
            public ChildPlacement[] Children = new ChildPlacement[0];
        }

        [SerializeField]
        private PlacementSet[] _sets = new PlacementSet[0];

        /// <summary>
        /// Places the children of parent as set setIndex gives them. Children beyond the set's
        /// entries keep their placement; an index with no set changes nothing.
        /// </summary>
        public void SetAllTransforms(Transform parent, int setIndex)
        {
            if (setIndex < 0 || setIndex >= _sets.Length)
            {
                return;
            }

            ChildPlacement[] placements = _sets[setIndex].Children;
            int count = Mathf.Min(parent.childCount, placements.Length);
            for (int i = 0; i < count; i++)
            {
                Transform child = parent.GetChild(i);
                child.localPosition = placements[i].LocalPosition;
                child.localEulerAngles = placements[i].LocalEulerAngles;
                child.localScale = placements[i].LocalScale;
            }
        }
    }
}
