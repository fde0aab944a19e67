/*
 * Declares list items activated with a source, and optionally with a parent. Both type parameters
 * are contravariant, so an IListItem<object> can stand in for an IListItem<string>.
 */
namespace QUATELOR.Widgets.WrapContent.NWrapContentBridge
{
    public interface IListItem<in TSource>
    {
        void Activate(TSource source);
    }
    
    public interface IListItem<in TSource, in TParent>
    {
        void Activate(TSource source, TParent parent);
    }
}
