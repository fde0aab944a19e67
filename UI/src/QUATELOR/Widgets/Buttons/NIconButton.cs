/*
 * Declares an NBaseButton subclass with no members of its own, so it behaves exactly like
 * NBaseButton.
 */
namespace QUATELOR.Widgets.Buttons
{
    public class NIconButton : NBaseButton
    {
    }
}
