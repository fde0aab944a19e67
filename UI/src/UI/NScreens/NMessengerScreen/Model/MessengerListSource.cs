using System;
using System.Collections.Generic;
using QUATELOR.Widgets.WrapContent.NWrapContentBridge;

namespace UI.NScreens.NMessengerScreen.Model
{
    /// <summary>
    /// A list the messenger's wrapped lists show; Set replaces the items and tells the list to rebuild.
    /// </summary>
    public class MessengerListSource<T> : IListSource<T>
    {
        private readonly List<T> _items = new List<T>();

        public event Action Changed;

        public int Count => _items.Count;

        public T Get(int index)
        {
            return _items[index];
        }

        public IList<T> Items => _items;

        public void Set(IEnumerable<T> items)
        {
            _items.Clear();
            if (items != null)
            {
                _items.AddRange(items);
            }

            Changed?.Invoke();
        }

        public void RaiseChanged()
        {
            Changed?.Invoke();
        }
    }
}
