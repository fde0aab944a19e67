/*
 * Provides list items by index together with a count, and declares a Changed event.
 */
using System;

namespace QUATELOR.Widgets.WrapContent.NWrapContentBridge
{
    public interface IListSource<T>
    {
        event Action Changed;
            
        int Count { get; }
            
        T Get(int index);
    }
}
