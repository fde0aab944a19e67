/*
 * Pairs a push notification type flag with the SettingsItem on the same GameObject that switches
 * it.
 */
using SA.Shared.Logic.Modules.UserLogic;
using UnityEngine;

namespace UI.NScreens
{
    public class NotificationSwitchItem : MonoBehaviour
    {
        public PushTypes NotificationType;
        public SettingsItem Toggle
        {
            get
            {
                return GetComponent<SettingsItem>();
            }
        }
    }
}
