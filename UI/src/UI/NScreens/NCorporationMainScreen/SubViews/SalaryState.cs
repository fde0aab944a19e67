/*
 * Names salary states. Unknown is last, so the default value is Awaiting.
 */
namespace UI.NScreens.NCorporationMainScreen.SubViews
{
    public enum SalaryState
    {
        Awaiting,
        Available,
        Open,
        Unknown,
    }
}
