/*
 * Fleet sending screen contract exposing only a Close operation.
 */
namespace UI.NScreens.NFleetSendScreen
{
    public interface ISendFleetScreen
    {
        void Close();
    }
}
