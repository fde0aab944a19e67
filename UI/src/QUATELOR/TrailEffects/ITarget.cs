/*
 * Exposes a target Transform.
 */
using UnityEngine;

namespace QUATELOR.TrailEffects
{
    public interface ITarget
    {
        Transform TransformTo { get; }
    }
}
