/*
 * Holds animator parameter names as constants; each value equals its field name.
 */
namespace QUATELOR.Common.NAnimation
{
    public static class AnimatorParam
    {
        public const string IsVisible = "IsVisible";
        public const string Instantly = "Instantly";
    }
}
