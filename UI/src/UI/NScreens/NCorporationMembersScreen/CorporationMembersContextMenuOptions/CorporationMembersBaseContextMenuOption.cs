using UI.NStandalones;

namespace UI.NScreens.NCorporationMembersScreen.CorporationMembersContextMenuOptions
{
    /// <summary>
    /// A member row option; Setup takes the <see cref="CorporationMembersContextMenuItemInfo"/> of the row.
    /// </summary>
    public abstract class CorporationMembersBaseContextMenuOption : BaseContextMenuOption
    {
        protected CorporationMembersContextMenuItemInfo Info { get; private set; }

        public override void Setup(object model)
        {
            // The model must be a CorporationMembersContextMenuItemInfo, or the cast throws.
            Info = (CorporationMembersContextMenuItemInfo)model;
        }
    }
}
