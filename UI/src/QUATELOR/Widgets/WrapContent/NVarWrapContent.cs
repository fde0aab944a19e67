using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent
{
    /// <summary>
    /// Vertical wrap content whose items have their own heights. The heights are given up front (SetChildrensPosition)
    /// or one by one (AddChildPosition); item i sits below the items before it. The child objects are reused for the
    /// items in view: WrapContent hands the items from the first visible one on to the children in order and calls
    /// onInitializeItem for every child whose item changed. BotOffset is extra room below the last item.
    /// </summary>
    public class NVarWrapContent : UIWrapContent
    {
        public float BotOffset;

        private readonly List<float> _heights = new List<float>();
        private readonly List<float> _tops = new List<float>();
        private readonly Dictionary<Transform, int> _shownIndices = new Dictionary<Transform, int>();

        /// <summary>
        /// Height of all items together.
        /// </summary>
        public float ItemsSizeSum { get; private set; }

        /// <summary>
        /// Takes the items' heights; centerOnTop scrolls the list back to its first item.
        /// </summary>
        public void SetChildrensPosition(List<float> heights, bool centerOnTop = false)
        {
            _heights.Clear();
            _tops.Clear();
            ItemsSizeSum = 0f;
            _shownIndices.Clear();

            if (heights != null)
            {
                foreach (var height in heights)
                {
                    Append(height);
                }
            }

            RefreshChildren();
            if (centerOnTop && mScroll != null)
            {
                mScroll.ResetPosition();
            }

            WrapContent();
        }

        public void AddChildPosition(float height)
        {
            Append(height);
            maxIndex = Mathf.Max(maxIndex, _heights.Count - 1); // the added item is in the list
            RefreshChildren();
            WrapContent();
        }

        public void ScrollToBottom(bool instant = true)
        {
            if (!CacheScrollView())
            {
                return;
            }

            mScroll.SetDragAmount(0f, 1f, false);
            if (!instant)
            {
                mScroll.UpdatePosition();
            }

            WrapContent();
        }

        public override void WrapContent()
        {
            if (!CacheScrollView() || mChildren.Count == 0)
            {
                return;
            }

            var lastIndex = Mathf.Min(maxIndex, _heights.Count - 1);
            var corners = mPanel.worldCorners;
            var panelTop = mTrans.InverseTransformPoint(corners[1]).y;

            // The first item whose bottom is below the panel's top edge.
            var first = Mathf.Max(minIndex, 0);
            while (first < lastIndex && -(_tops[first] + _heights[first]) > panelTop)
            {
                first++;
            }

            // Keep the last window full when the list ends inside the panel.
            first = Mathf.Max(Mathf.Max(minIndex, 0), Mathf.Min(first, lastIndex - mChildren.Count + 1));

            for (int i = 0; i < mChildren.Count; i++)
            {
                var child = mChildren[i];
                var realIndex = first + i;
                var shown = realIndex <= lastIndex;
                child.gameObject.SetActive(shown);
                if (!shown)
                {
                    _shownIndices.Remove(child);
                    continue;
                }

                child.localPosition = new Vector3(child.localPosition.x, -_tops[realIndex], child.localPosition.z);

                int previous;
                if (!_shownIndices.TryGetValue(child, out previous) || previous != realIndex)
                {
                    _shownIndices[child] = realIndex;
                    onInitializeItem?.Invoke(child.gameObject, i, realIndex);
                }
            }
        }

        protected override void ResetChildPositions()
        {
            _shownIndices.Clear();
            WrapContent();
        }

        private void Append(float height)
        {
            _tops.Add(ItemsSizeSum);
            _heights.Add(height);
            ItemsSizeSum += height;
        }

        private void RefreshChildren()
        {
            if (!CacheScrollView())
            {
                return;
            }

            mChildren.Clear();
            foreach (Transform child in mTrans)
            {
                mChildren.Add(child);
            }

            var widget = GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.height = Mathf.Max(2, Mathf.RoundToInt(ItemsSizeSum + BotOffset));
            }
        }
    }
}
