/*
 * Fills the children of a UIWrapContent from a looping list of items. While enabled, it handles
 * the wrap content's initialize-item event. It maps each child's real index into the list and
 * passes that item to the child's IWrapContentItem. SetList swaps in a new list and tells the
 * scroll view to refresh its content. The center-on-child callback is exposed so other code can
 * react to centering.
 */
using System.Collections.Generic;
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent
{
    public class WrapContentManager : MonoBehaviour
    {
        [SerializeField] private NScrollView _scrollView;
        
        [SerializeField] private UIWrapContent _wrapContent;
        [SerializeField] private UICenterOnChild _centerOnChild;
        [SerializeField] private GameObject _objectForStartCentering;


        /// <summary>
        /// Starts empty, so initialize events are ignored until SetList is called.
        /// </summary>
        private List<object> _items = new List<object>();

        public UICenterOnChild.OnCenterCallback GetOnCenterCallback
        {
            get { return _centerOnChild.onCenter; }
            set { _centerOnChild.onCenter = value; }
        }

        public void SetList(List<object> items)
        {
            // The caller's list is held by reference, so later changes to it are seen on the next
            // initialize event.
            _items = items;
            _scrollView.OnContentRefreshed(null);
        }

        protected void OnEnable()
        {
            // Paired with the removal in OnDisable, so re-enabling does not add the handler twice.
            _wrapContent.onInitializeItem += OnInitializeItem;
        }
        
        /// <summary>
        /// Maps the unbounded realIndex onto the list so it loops. With 5 items, 7 maps to 2, -1 to
        /// 4, -5 to 0 and -6 to 4. While the list is empty, entries are left as they are.
        /// </summary>
        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            if (_items.Count == 0)
            {
                return;
            }
            int itemIndex;
            if (realIndex < 0)
            {
                itemIndex = _items.Count -
                            (Mathf.Abs(realIndex) % _items.Count == 0 ? _items.Count : Mathf.Abs(realIndex) % _items.Count);
            }
            else
            {
                itemIndex = realIndex % _items.Count;
            }
            
            var item = _items[itemIndex];
            
            // Children without an IWrapContentItem component keep their current content.
            IWrapContentItem wrapContentItem = go.GetComponent<IWrapContentItem>();
            if (wrapContentItem == null)
            {
                return;
            }
            wrapContentItem.Init(item);
        }
        
        protected void OnDisable()
        {
            _wrapContent.onInitializeItem -= OnInitializeItem;
        }
        
        [ContextMenu("Recenter")]
        private void CenterOnObject()
        {
            _centerOnChild.Recenter(true);
        }
    }
}
