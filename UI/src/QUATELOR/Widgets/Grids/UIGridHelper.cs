/*
 * Fits a UIGrid to its widget's width once at Start. The column count is how many whole cells fit,
 * and the cell width is stretched so those columns fill the widget; then the grid is repositioned.
 * E.g. width 1000 with cellWidth 300 gives 3 columns of 333.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Grids
{
    [RequireComponent(typeof(UIGrid), typeof(UIWidget))]
    public class UIGridHelper : MonoBehaviour
    {
        UIGrid _grid;
        UIWidget _widget;

        private void Start()
        {
            _grid = gameObject.GetComponent<UIGrid>();
            _widget = gameObject.GetComponent<UIWidget>();

            UpdateGridParameters();
        }

        void UpdateGridParameters()
        {
            // NOTE: определяем максимальное число элементов в гриде 
            var maxPerLine = (int)(_widget.width / _grid.cellWidth);
            // NOTE: определяем ширину ячейки грида
            var cellWidth = (int)(_widget.width * 1f / maxPerLine);

            _grid.cellWidth = cellWidth;
            _grid.maxPerLine = maxPerLine;
            _grid.Reposition();
        }
    }
}
