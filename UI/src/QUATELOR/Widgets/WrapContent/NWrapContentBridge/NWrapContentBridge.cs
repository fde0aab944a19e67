/*
 * Feeds data from an IListSource into the items of an NWrapContent. Each time the wrap content
 * reports an item and its real index, the matching source entry goes to that item's
 * TComponent.Activate together with the stored parent. Activate subscribes to the wrap content and
 * to the source's Changed event, and Deactivate removes both subscriptions. A source change
 * resizes the list and, by default, keeps the centered position.
 */
using SA.ExtensionMethods;
using UI.NScreens;
using UnityEngine;

namespace QUATELOR.Widgets.WrapContent.NWrapContentBridge
{
    /// <summary>
    /// Адаптер UIWrapContent, позволяет свзять данные-источник с возможными кликами вызывая их, вместо перерисовки данных в префабах.
    /// </summary>
    public class NWrapContentBridge<TComponent, TSource, TParent> where TComponent : Component, IListItem<TSource, TParent>
    {
        private readonly NWrapContent _wrapContent;
        private IListSource<TSource> _source;
        private readonly TParent _parent;

        public bool TryToMaintainPositionOnRefresh = true;

        /// <summary>
        /// Activates at once with the given source. The other constructors leave Activate to the
        /// caller, and this one leaves _parent at its default.
        /// </summary>
        public NWrapContentBridge(NWrapContentContext context, IListSource<TSource> source)
        {
            _wrapContent = context.WrapContent;
            Activate(source);
        }

        public NWrapContentBridge(NWrapContentContext context, TParent parent)
        {
            _parent = parent;
            _wrapContent = context.WrapContent;
        }

        public NWrapContentBridge(NScrollView scrollView, NWrapContent wrapContent, TParent parent)
        {
            _parent = parent;
            _wrapContent = wrapContent;
        }

        public void Activate(IListSource<TSource> source)
        {
            UpdateSource(source);
            // Setting MaxIndex reruns the wrap content's Init; an empty source gives -1.
            _wrapContent.MaxIndex = source.Count - 1;
            // Removing the handler before adding it keeps repeated Activate calls from subscribing
            // twice.
            _wrapContent.onInitializeItem -= OnItemInitialize;
            _wrapContent.onInitializeItem += OnItemInitialize;
            _wrapContent.UpdateWrappedContent();
        }

        public void Activate(IListSource<TSource> source, int centerIndex, bool centerImmediately = true)
        {
            Activate(source);
            _wrapContent.CenterOn(centerIndex, centerImmediately);
        }

        public void ActivateOnLastPosition(IListSource<TSource> source)
        {
            Activate(source);
            _wrapContent.CenterOnLastPosition();
            _wrapContent.WrapContentAfterReposition();
        }

        public void Deactivate()
        {
            _wrapContent.onInitializeItem -= OnItemInitialize;
            if (_source != null)
            {
                _source.Changed -= OnSourceChanged;
            }

            _source = null;
        }

        private void OnItemInitialize(GameObject go, int wrapIndex, int realIndex)
        {
            // In an unlimited list, real indexes run past both ends and are wrapped into
            // 0..count-1. Example: with count 5 and real index -7, -7 % 5 is -2, and adding 5
            // gives 3.
            var count = _source.Count;
            if (_source.Count == 0) return; // no modulo with 0
            if (_wrapContent.IsWrapUnlimited)
            {
                realIndex %= count;
                if (realIndex < 0) realIndex += count;
            }
            var data = _source.Get(realIndex);
            var component = go.GetComponent<TComponent>();
            // Items without a TComponent are skipped.
            if (component == null) return;
            component.Activate(data, _parent);
        }

        public void Reinit(IListSource<TSource> source)
        {
            UpdateSource(source);
            Refresh();
        }

        private void UpdateSource(IListSource<TSource> source)
        {
            if (_source != null)
            {
                _source.Changed -= OnSourceChanged;
            }

            _source = source;
            _source.Changed += OnSourceChanged;
        }

        private void OnSourceChanged()
        {
            Refresh();
        }

        public void Refresh()
        {
            if (!TryToMaintainPositionOnRefresh)
            {
                _wrapContent.MaxIndex = _source.Count - 1;
            }
            else
            {
                // The centered slot and offset are read before MaxIndex reinitializes the wrap
                // content, then applied again at once.
                var offset = _wrapContent.GetIndexAndOffsetOfClosestToCenterElement();
                _wrapContent.MaxIndex = _source.Count - 1;
                _wrapContent.CenterOn(offset, true);
            }
        }
    }
}
