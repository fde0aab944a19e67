/*
 * Popup params carrying a text message, with optional priority, display time and type tag.
 */
namespace QUATELOR.Popups
{
    public class InfoPopupParams : PopupParamsBase
    {
        public readonly string Text;

        public InfoPopupParams(UIPopupSystem.PopupNotificationType notificationType,
            string text,
            UIPopupSystem.PopupPriority popupPriority = UIPopupSystem.PopupPriority.Normal,
            float time = 0,
            PopupParamsType type = PopupParamsType.Unknown)
            : base(notificationType, popupPriority, time, type)
        {
            Text = text;
        }

        /// <summary>
        /// Reports a merge only when the incoming params are tagged ChangeNick, whatever this
        /// instance's own text or tag. Everything else stays separate.
        /// </summary>
        public override bool Squash(PopupParamsBase popupParams)
        {
            if (popupParams.Type == PopupParamsType.ChangeNick)
            {
                return true;
            }

            return false;
        }
    }
}
