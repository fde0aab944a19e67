/*
 * A table layout that places each child in a grid cell and then shifts the whole grid to match the
 * table pivot. Reposition is the entry point; it hands the child list to
 * RepositionVariableSizeAlternative. That method makes two passes: the first measures every
 * child's scaled bounds, the second places each child using the widest bound of its column and the
 * tallest bound of its row. Last, Reposition keeps the result within the panel and fires
 * onReposition, which is the hook NTableWrapper listens to.
 */
using System.Collections.Generic;
using UnityEngine;
using QUATELOR.Common;

namespace QUATELOR.Widgets.Tables
{
    public class NTable : UITable
    {
        [SerializeField]
        private bool _ignoreChildrenContentsWithTagScriptForPositioning = true;

        public NTable()
        {
        }

        private Transform _cachedTransform;
        /// <summary>
        /// Looks up the Unity transform on first read and returns the stored one after that.
        /// </summary>
        public Transform CachedTransform
        {
            get
            {
                if (_cachedTransform == null)
                    _cachedTransform = transform;

                return _cachedTransform;
            }
        }


        /// <summary>
        /// Bounds of the table's content relative to the table itself; inactive children are
        /// counted only when hideInactive is false.
        /// </summary>
        public Bounds Bounds =>
            QUATELORMathHelper.CalculateRelativeWidgetBounds(transform, transform, !hideInactive, false, _ignoreChildrenContentsWithTagScriptForPositioning, false);

        [ContextMenu("Execute")]
        public override void Reposition()
        {

            // Outside play mode, or while the table is inactive, layout runs without Init.
            if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
                Init();

            // Clearing the flag here means one explicit call covers any reposition that was
            // already queued.
            mReposition = false;
            var myTrans = transform;
            var children = GetChildList();

            if (children.Count > 0)
                RepositionVariableSizeAlternative(children);

            // Wrap all the items within the panel
            if (keepWithinPanel && mPanel != null)
            {
                mPanel.ConstrainTargetToBounds(myTrans, true);
                var scroll = mPanel.GetComponent<UIScrollView>();
                if (scroll != null) scroll.UpdateScrollbars(true);
            }

            // Notify the contained objects
            if (onReposition != null)
                onReposition();
        }


        protected void RepositionVariableSizeAlternative(List<Transform> children)
        {
            float x = 0f;
            float y = 0f;
            // Despite the names, the first index counts lines of the grid and the second counts
            // cells per line. For example, 7 children with columns = 3 give 7/3+1 = 3 lines of 3
            // cells. The +1 makes room for the last partial line, since the largest line index is
            // (n-1)/columns. When columns is 0, everything goes on one line.
            int columnCount = (columns > 0) ? children.Count / columns + 1 : 1;
            int rowCount = (columns > 0) ? columns : children.Count;

            Bounds[,] bounds = new Bounds[columnCount, rowCount];
            Bounds[] boundsForRows = new Bounds[rowCount];
            Bounds[] boundsForColumns = new Bounds[columnCount];

            int cellIndex = 0;
            int columnIndex = 0;

            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform child = children[i];

                // With the option on, a child tagged "IgnoreChildrenBounds" is measured without
                // its own children's contents.
                bool ignoreChildrenBounds = _ignoreChildrenContentsWithTagScriptForPositioning && child.tag == "IgnoreChildrenBounds";
                var relativeWidgetBounds = QUATELORMathHelper.CalculateRelativeWidgetBounds(child, child, !hideInactive, !ignoreChildrenBounds, _ignoreChildrenContentsWithTagScriptForPositioning, false);
                var scale = child.localScale;
                relativeWidgetBounds.min = Vector3.Scale(relativeWidgetBounds.min, scale);
                relativeWidgetBounds.max = Vector3.Scale(relativeWidgetBounds.max, scale);
                bounds[columnIndex, cellIndex] = relativeWidgetBounds;
                // Encapsulate grows from a default Bounds, which has zero size at the origin. So
                // every accumulated extent also includes the local origin.
                boundsForRows[cellIndex].Encapsulate(relativeWidgetBounds);
                boundsForColumns[columnIndex].Encapsulate(relativeWidgetBounds);
                if (++cellIndex >= columns && columns > 0)
                {
                    cellIndex = 0;
                    columnIndex++;
                }
            }

            cellIndex = 0;
            columnIndex = 0;
            var offset = NGUIMath.GetPivotOffset(cellAlignment);

            for (int i = 0, imax = children.Count; i < imax; ++i)
            {
                Transform child = children[i];
                Bounds b = bounds[columnIndex, cellIndex];

                Bounds maxBoundForColumn = boundsForRows[cellIndex];
                Bounds maxBoundForRow = boundsForColumns[columnIndex];

                Vector3 pos = child.localPosition;
                // Since extents - center equals -min, this puts the child's left edge at x. The
                // Lerp then slides it within the column by the alignment. For example, with a
                // column 100 wide, a child 60 wide and center alignment (0.5), the Lerp gives -20,
                // so the child moves right by 20.
                pos.x = x + b.extents.x - b.center.x;
                pos.x -= Mathf.Lerp(0f, (b.max.x - b.min.x) - (maxBoundForColumn.max.x - maxBoundForColumn.min.x), offset.x) - padding.x;

                if (direction == Direction.Down)
                {
                    // -y - extents - center equals -y - max, so the top edge sits at -y. With top
                    // alignment (offset.y = 1) the Lerp adds 0; with bottom alignment it adds the
                    // negative height difference.
                    pos.y = -y - b.extents.y - b.center.y;
                    pos.y += Mathf.Lerp((b.max.y - b.min.y) - (maxBoundForRow.max.y - maxBoundForRow.min.y), 0f, offset.y) - padding.y;
                }
                else
                {
                    pos.y = y + b.extents.y - b.center.y;
                    pos.y -= Mathf.Lerp(0f, (b.max.y - b.min.y) - (maxBoundForRow.max.y - maxBoundForRow.min.y), offset.y) - padding.y;
                }

                // The step uses the widest child of this column, so cells in the same column line
                // up across lines.
                x += (maxBoundForColumn.size.x + padding.x * 2f);

                pos.x = Mathf.RoundToInt(pos.x);
                pos.y = Mathf.RoundToInt(pos.y);

                child.localPosition = pos;

                // Advance the column
                if (++cellIndex >= columns && columns > 0)
                {
                    cellIndex = 0;
                    columnIndex++;
                    x = 0f;
                    // A new line starts below the tallest child of the line just finished, plus
                    // padding on both sides.
                    y += (maxBoundForRow.size.y + padding.y * 2f);
                }
            }

            if (pivot != UIWidget.Pivot.TopLeft)
            {
                offset = NGUIMath.GetPivotOffset(pivot);

                // The table is measured again after placement, and the whole layout shifts so the
                // pivot point lands on the origin. For example, with a Center pivot on a 200×100
                // table, ox = 100 and oy = -50.
                Bounds b = QUATELORMathHelper.CalculateRelativeWidgetBounds(transform, transform, false, true, _ignoreChildrenContentsWithTagScriptForPositioning, false);
                float ox, oy;
                ox = Mathf.Lerp(0f, b.size.x, offset.x);
                oy = Mathf.Lerp(-b.size.y, 0f, offset.y);

                var t = transform;
                // This loop walks every transform child, not only the list that was laid out.
                for (int i = 0; i < t.childCount; ++i)
                {
                    Transform child = t.GetChild(i);
                    SpringPosition sp = child.GetComponent<SpringPosition>();

                    // A child that is being sprung has its target moved instead of its position,
                    // so the animation ends in the shifted place.
                    if (sp != null)
                    {
                        sp.target.x -= ox;
                        sp.target.y -= oy;
                    }
                    else
                    {
                        Vector3 pos = child.localPosition;
                        pos.x -= ox;
                        pos.y -= oy;
                        pos.x = Mathf.RoundToInt(pos.x);
                        pos.y = Mathf.RoundToInt(pos.y);
                        child.localPosition = pos;
                    }
                }
            }
        }
    }
}
