/*
 * Results of comparing screen parameters, named from the point of view of the object doing the
 * comparing.
 */
namespace QUATELOR.Screens
{
    public enum ScreenParametersCompareResult
    {
        I_AM_LESS_DETAILED,
        I_AM_EQUAL,
        I_HAVE_OTHER_TYPE,
        I_AM_TOTALLY_DIFFERENT,
        I_AM_MORE_DETAILED,
        I_AM_SUBWINDOW
    }
}
