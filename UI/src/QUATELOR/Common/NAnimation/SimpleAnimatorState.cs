/*
 * Names animator visibility phases; the default is Unknown, value 0.
 */
namespace QUATELOR.Common.NAnimation
{
    public enum SimpleAnimatorState
    {
        Unknown,
        Show,
        Hide,
        Shown,
        Hidden
    }
}
