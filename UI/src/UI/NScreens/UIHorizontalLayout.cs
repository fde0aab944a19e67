using System;
using UnityEngine;

namespace UI.NScreens
{
    /// <summary>
    /// Lays its active children out in rows of fixed-size cells, left to right, starting a new row below when a row
    /// is full (MaxPerLine; 0 keeps everything in one row). Set repositionNow to lay out on the next LateUpdate;
    /// onReposition runs after each layout.
    /// </summary>
    public class UIHorizontalLayout : MonoBehaviour
    {
        public float DefaultCellWidth = 100f;
        public float DefaultCellHeight = 100f;
        public float horizontalGap;
        public float vericalGap;
        public int MaxPerLine;
        public bool hideInactive = true;
        public bool repositionNow;

        public Action onReposition;

        public void Reposition()
        {
            var index = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (hideInactive && !child.gameObject.activeSelf)
                {
                    continue;
                }

                var column = MaxPerLine > 0 ? index % MaxPerLine : index;
                var row = MaxPerLine > 0 ? index / MaxPerLine : 0;
                var position = child.localPosition;
                position.x = column * (DefaultCellWidth + horizontalGap);
                position.y = -row * (DefaultCellHeight + vericalGap);
                child.localPosition = position;
                index++;
            }

            onReposition?.Invoke();
        }

        protected virtual void LateUpdate()
        {
            if (!repositionNow)
            {
                return;
            }

            repositionNow = false;
            Reposition();
        }
    }
}
