/*
 * Names how an animated property's value is read: normalized, relative or absolute.
 */
namespace QUATELOR.Common.NAnimation.Animated
{
    public enum AnimatedPropertyType
    {
        Normalized,
        Relative,
        Absolute
    }
}
