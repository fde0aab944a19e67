/*
 * Info widget detail levels: full, basic, or the name only.
 */
namespace UI.NScreens.ShipyardScreen.Widgets
{
    public enum InfoWidgetState { Full, Basic, NameOnly }
}
