/*
 * Lets a wrap-content item initialize itself from an untyped object.
 */
namespace QUATELOR.Widgets.WrapContent
{
    public interface IWrapContentItem
    {
        void Init(object currentObject);
    }
}
