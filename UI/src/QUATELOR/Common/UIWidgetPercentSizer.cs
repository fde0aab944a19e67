/*
 * Sizes this object's UIWidget from the Container widget, at the moment chosen by WhenToUpdate. In
 * manual mode the width and height are fractions of the container. In table mode the width is the
 * container width split evenly across TableRef's active children. With no UIWidget on this object
 * nothing happens.
 */
using UnityEngine;

namespace QUATELOR.Common {
    [ExecuteInEditMode]
    public class UIWidgetPercentSizer : MonoBehaviour {
        /// <summary>
        /// Selects which Unity callback runs DoUpdate; OnUpdate resizes every frame, and in edit
        /// mode too because of ExecuteInEditMode.
        /// </summary>
        public enum UpdateTime {
            OnUpdate,
            OnEneble,
            OnStart
        }

        public UpdateTime WhenToUpdate;
        public UIWidget Container;
        public bool SetWidth;
        public bool SetHeight;

        /// <summary>
        /// Fractions of the container size, so 0.25 with a container width of 800 gives a width of
        /// 200.
        /// </summary>
        [Header("Manual dimensions")] public float Width;
        public float Height;

        [Header("Table-Based Dimensions")]
        public bool UseTable;
        public UITable TableRef;

        [Header("Manual Update")] 
        public bool ClickToUpdate;

        private void Start() {
            if (WhenToUpdate == UpdateTime.OnStart) {
                DoUpdate();
            }
        }

        private void Update() {
            if (WhenToUpdate == UpdateTime.OnUpdate) {
                DoUpdate();
            }
        }

        private void OnEnable() {
            if (WhenToUpdate == UpdateTime.OnEneble) {
                DoUpdate();
            }
        }

        private void DoUpdate() {
            var widget = GetComponent<UIWidget>();
            if (widget != null) {
                // Table mode ignores SetHeight, Width and Height.
                if (UseTable && (TableRef != null)) {
                    // Only active children count, so each gets an equal share of the container
                    // width; with no active child the width is left as it is.
                    var rows = CountChildren(TableRef.gameObject, true);
                    if (SetWidth && rows > 0) {
                        widget.width = (int)Mathf.Round(Container.width / rows); 
                    }
                } else {
                    if (SetWidth) {
                        widget.width = (int)Mathf.Round(Container.width * Width);
                    }

                    if (SetHeight) {
                        widget.height = (int)Mathf.Round(Container.height * Height);
                    }
                }
            }
        }

        /// <summary>
        /// Counts only direct children. With onlyEnabled it checks activeSelf, so a child whose own
        /// flag is active still counts even if a parent is inactive.
        /// </summary>
        private int CountChildren(GameObject go, bool onlyEnabled) {
            if (onlyEnabled){
                int count = 0;
                foreach (Transform tr in go.transform) {
                    Debug.Log("TR = " + tr);
                    if (tr.gameObject.activeSelf) {
                        count++;
                    }
                }
                return count;
            }

            return go.transform.childCount;
        }
    }
}
