/*
 * Tags a GameObject with a renderer group name set in the inspector.
 */
using UnityEngine;

namespace Game.LocalMode.Visual
{
    public class RendererGroup : MonoBehaviour
    {
        public RendererGroupName RendererGroupName;
    }
}
