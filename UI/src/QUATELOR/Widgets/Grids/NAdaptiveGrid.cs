/*
 * Keeps a UIGrid's cell size matched to a target. In horizontal arrangement the cell width is the
 * target width divided by maxPerLine, and in vertical arrangement the cell height is the target
 * height divided the same way; both are floored. The target is a UIWidget or, failing that, a
 * UIPanel. The grid recomputes on enable and whenever the widget's onChange or the panel's
 * onClipMove fires. No resize happens until Init has read a size.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
    [RequireComponent(typeof(UIGrid))]
    [ExecuteInEditMode]
    public class NAdaptiveGrid : MonoBehaviour
    {
        public Transform Target;

        private Vector2 _size;

        private UIGrid _grid;
        
        private bool _initialized;

        private void Init()
        {
            if (_initialized)
                return;
            
            _grid = GetComponent<UIGrid>();
            
            if(Target == null || !RereadTargetSize())
                return;

            _initialized = true;
        }

        /// <summary>
        /// Overload matching the panel's onClipMove signature; the panel argument is ignored.
        /// </summary>
        public void UpdateGridCellsSize(UIPanel p)
        {
            UpdateGridCellsSize();
        }

        public void UpdateGridCellsSize()
        {
            Debug.Log("UpdateGridCellsSize1 > _size=" + _size);
            if (!_initialized)
            {
                return;
            }
            Debug.Log("UpdateGridCellsSize2 > _size=" + _size);
            RereadTargetSize();
            Debug.Log("UpdateGridCellsSize3 > _size=" + _size);

            // Worked: a target 1000 wide with maxPerLine 3 gives cellWidth Floor(333.33) = 333.
            // Other arrangements leave cell sizes unchanged.
            switch (_grid.arrangement)
            {
                case UIGrid.Arrangement.Horizontal:
                    Debug.Log("UpdateGridCellsSize4 > _size=" + _size);
                    _grid.cellWidth = Mathf.Floor(_size.x / _grid.maxPerLine);
                    break;
                case UIGrid.Arrangement.Vertical:
                    _grid.cellHeight = Mathf.Floor(_size.y / _grid.maxPerLine);
                    break;
            }
        }

        /// <summary>
        /// Init runs on every enable but returns once initialised. A target with no readable size
        /// leaves updates as no-ops until a later enable succeeds.
        /// </summary>
        private void OnEnable()
        {
            Init();
            Subscribe();
            UpdateGridCellsSize();
        }

        private void OnDisable()
        {
            Unsubscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private bool RereadTargetSize()
        {
            var widget = Target.GetComponent<UIWidget>();
            var panel = Target.GetComponent<UIPanel>();

            // A widget takes precedence over a panel when the target has both.
            if (widget != null)
            {
                _size = new Vector2(widget.width, widget.height);
                return true;
            }

            if (panel)
            {
                _size = new Vector2(panel.width, panel.height);
                return true;
            }

            return false;
        }

        private void Subscribe()
        {
            var widget = Target.GetComponent<UIWidget>();
            var panel = Target.GetComponent<UIPanel>();
            if (widget != null)
            {
                // Removing before adding keeps repeated enables from registering the handler
                // twice.
                if (widget.onChange != null)
                {
                    widget.onChange -= UpdateGridCellsSize;
                }

                widget.onChange += UpdateGridCellsSize;
            }
            else if (panel != null)
            {
                if (panel.onClipMove != null)
                {
                    panel.onClipMove -= UpdateGridCellsSize;
                }

                panel.onClipMove += UpdateGridCellsSize;
            }
        }

        private void Unsubscribe()
        {
            var widget = Target.GetComponent<UIWidget>();
            var panel = Target.GetComponent<UIPanel>();
            if (widget != null)
            {
                if (widget.onChange != null)
                {
                    widget.onChange -= UpdateGridCellsSize;
                }
            }
            else if (panel != null)
            {
                if (panel.onClipMove != null)
                {
                    panel.onClipMove -= UpdateGridCellsSize;
                }
            }
        }
    }
}
