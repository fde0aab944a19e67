/*
 * Parameters for the menu widget, where showMenu sets Show.
 */
namespace UI.NStandalones
{
    public class MenuStandaloneWidgetParams : StandaloneWidgetParams
    {
        public MenuStandaloneWidgetParams(bool showMenu = false) : base(true)
        {
            Show = showMenu;
        }
    }
}
