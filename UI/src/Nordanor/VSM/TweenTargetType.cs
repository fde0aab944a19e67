/*
 * Names what a tween targets: nothing, a component or a GameObject; None is 0 and the default.
 */
namespace Nordanor.VSM
{
    public enum TweenTargetType
    {
        None,
        Component,
        GameObject,
    }
}
