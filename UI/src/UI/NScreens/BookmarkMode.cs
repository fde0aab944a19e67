/*
 * Names bookmark screen modes: add, slots and edit.
 */
namespace UI.NScreens
{
    public enum BookmarkMode
    {
        Add,
        Slots,
        Edit
    }
}
