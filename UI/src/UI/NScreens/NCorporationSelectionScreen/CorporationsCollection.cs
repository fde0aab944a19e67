/*
 * Base list source for the corporation list views. It holds view models in a list that subclasses
 * replace when their data arrives. On change it first tells the optional listener whether the list
 * is non-empty, then raises Changed. Count and Get read the current list, which starts empty.
 */
namespace UI.NScreens.NCorporationSelectionScreen
{
    using System;
    using System.Collections.Generic;
    using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

    public class CorporationsCollection: IListSource<CorporationFullViewModel>
    {
        public event Action Changed;

        public int Count
        {
            get
            {
                return Corporations.Count;
            }
        }

        protected List<CorporationFullViewModel> Corporations;

        protected ICorporationCollectionListener Listener;

        public CorporationsCollection()
            : this(null)
        {
        }

        public CorporationsCollection(ICorporationCollectionListener listener)
        {
            Corporations = new List<CorporationFullViewModel>();
            Listener = listener;
        }

        public CorporationFullViewModel Get(int index)
        {
            return Corporations[index];
        }

        protected virtual void OnChanged()
        {
            if (Listener != null)
            {
                // For example, a list with zero items passes false, so the listening state shows
                // its no-items container.
                Listener.CollectionChanged(Count > 0);
            }

            var action = Changed;
            if (action != null)
            {
                action();
            }
        }
    }
}
