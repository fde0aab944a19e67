/*
 * Sizes a UIWidget to fit an NTable's content plus fixed margins, and hides itself when the table
 * has no active children. Refresh can run in three ways: directly, with a table reposition first,
 * or as the table's onReposition handler. The rect from the last sizing pass is kept, so the
 * widget is only resized and the table only moved when that rect changes.
 */
using UnityEngine;

namespace QUATELOR.Widgets.Tables
{
    [RequireComponent(typeof(UIWidget))]
    public class NTableWrapper : MonoBehaviour
    {
#pragma warning disable 649
        [SerializeField] private NTable _container;
        [SerializeField] private int _topOffset;
        [SerializeField] private int _botOffset;
        [SerializeField] private int _leftOffset;
        [SerializeField] private int _rightOffset;
        [SerializeField] private int _minWidth;
        [SerializeField] private int _minHeight;
        [SerializeField] private bool _handleActiveStatusBasedOnContent = true;
#pragma warning restore 649

        private Rect _rect;
        private UIWidget _widget;

        public NTable Container
        {
            get { return _container; }
        }

        public Transform ContainerTransform
        {
            get { return _container.CachedTransform; }
        }

        public UIWidget Widget
        {
            // The UIWidget lookup is done lazily and cached; RequireComponent guarantees one
            // exists.
            get { return _widget ?? (_widget = GetComponent<UIWidget>()); }
        }

        public int TopOffset
        {
            get { return _topOffset; }
            set { _topOffset = value; }
        }

        public int BotOffset
        {
            get { return _botOffset; }
            set { _botOffset = value; }
        }

        public int LeftOffset
        {
            get { return _leftOffset; }
            set { _leftOffset = value; }
        }

        public int RightOffset
        {
            get { return _rightOffset; }
            set { _rightOffset = value; }
        }

        public void Refresh()
        {
            Refresh(false, false);
        }

        public void RefreshWithTable()
        {
            Refresh(false, true);
        }

        /// <summary>
        /// The public overloads pass repositionTable = false. So when this runs from onReposition,
        /// it only resizes and never starts another reposition.
        /// </summary>
        private void Refresh(bool forced, bool repositionTable = true)
        {
            var container = _container.transform;
            bool hasActiveChildren = false;

            foreach (Transform child in container)
            {
                if(child.gameObject.activeSelf)
                {
                    hasActiveChildren = true;
                    break;
                }
            }

            bool activeStatus = container.gameObject.activeSelf && hasActiveChildren;
            bool currentStatus = gameObject.activeSelf;

            if (_handleActiveStatusBasedOnContent)
            {
                // When content handling is on, this runs even when the result is to deactivate, so
                // the widget hides once its last child goes inactive.
                gameObject.SetActive(activeStatus);
            }

            if (!activeStatus)
                return;

            // The table is repositioned when the wrapper goes from inactive to active, or when a
            // reposition was asked for.
            if (!currentStatus && activeStatus || repositionTable)
            {
                // The handler is detached during Reposition so the onReposition it fires does not
                // run Refresh again. It is reattached only while this object is active in the
                // hierarchy.
                _container.onReposition -= Refresh;
                _container.Reposition();

                if(gameObject.activeInHierarchy)
                    _container.onReposition += Refresh;
            }

            var bounds = _container.Bounds;

            var rect = new Rect(bounds.min.x, bounds.min.y, bounds.max.x - bounds.min.x, bounds.max.y - bounds.min.y);

            if (rect != _rect || forced)
            {
                _rect = rect;
                
                if(Widget.leftAnchor.target == null && Widget.rightAnchor.target == null)
                    Widget.width = Mathf.Max(Mathf.RoundToInt(_rect.width) + _leftOffset + _rightOffset, _minWidth);
                
                if(Widget.topAnchor.target == null && Widget.bottomAnchor.target == null)
                    Widget.height = Mathf.Max(Mathf.RoundToInt(_rect.height) + _topOffset + _botOffset, _minHeight);
                    
                // Moves the table so its padded content starts inside the left and top offsets.
                container.localPosition = new Vector3(-_container.padding.x + _leftOffset, _container.padding.y - _topOffset, 0);
            }
        }

        private void OnEnable()
        {
            Refresh();
            _container.onReposition += Refresh;
        }

        private void OnDisable()
        {
            _container.onReposition -= Refresh;
        }
    }
}
