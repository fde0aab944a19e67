/*
 * Report category tabs: None, Players or Npc.
 */
namespace UI.NScreens.NMessengerScreen.Model
{
    public enum ReportCategoryTab
    {
        None,
        Players,
        Npc
    }
}
