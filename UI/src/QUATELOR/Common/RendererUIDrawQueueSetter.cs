using UnityEngine;

namespace QUATELOR.Common
{
    /// <summary>
    /// Keeps the materials of a renderer (particles, meshes) in the render queue of a UI widget's
    /// draw call plus an offset, so they draw over or under that widget among the NGUI draw calls.
    /// </summary>
    public class RendererUIDrawQueueSetter : MonoBehaviour
    {
        [SerializeField] private UIWidget _widget;
        [SerializeField] private int _queueOffset = 1;

        private Renderer _renderer;
        private int _lastQueue = -1;

        private void Awake()
        {
            _renderer = GetComponent<Renderer>();
        }

        private void LateUpdate()
        {
            if (_renderer == null || _widget == null || _widget.drawCall == null)
            {
                return;
            }

            var queue = _widget.drawCall.renderQueue + _queueOffset;
            if (queue == _lastQueue)
            {
                return;
            }

            _lastQueue = queue;
            foreach (var material in _renderer.materials)
            {
                if (material != null)
                {
                    material.renderQueue = queue;
                }
            }
        }
    }
}
