/*
 * Holds a fixed target transform set at construction and never looks it up again.
 */
using UnityEngine;

namespace QUATELOR.TrailEffects
{
    public class TransformTarget : ITarget
    {
        public TransformTarget(Transform transformTo)
        {
            TransformTo = transformTo;
        }

        public Transform TransformTo { get; private set; }
    }
}
