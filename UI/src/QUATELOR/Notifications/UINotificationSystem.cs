/*
 * Creates one notification instance per prefab under a container, then shows or hides them by
 * type. The enum's integer value acts as priority: an active higher-valued notification suppresses
 * lower ones, and lower ones can be hidden when a higher one is shown. Loading notifications are
 * deferred by 0.7 real seconds and run from LateUpdate; any hide call cancels a pending one. Init
 * must run before anything is shown, since the list starts empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QUATELOR.Notifications
{
    public class UINotificationSystem : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        private GameObject _contentContainer;

        [SerializeField]
        private GameObject[] _notificationsPrefabs;
        #endregion Fields

        private readonly List<NotificationContent> _notificationContents = new List<NotificationContent>();

        private bool _blocked;
        #region Methods

        public void Init()
        {
            // Destroys earlier instances so repeated Init calls don't duplicate notifications.
            Release();

            _notificationsPrefabs.ToList().ForEach(content =>
            {
                var obj = Instantiate(content);
                obj.transform.parent = _contentContainer.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                var notification = obj.GetComponent<NotificationContent>();
                // Each instance starts hidden until explicitly shown.
                notification.Hide();
                _notificationContents.Add(notification);
            });
        }
        private System.Action loadingDelayedNotification;
        private const float loadingNotificationDelay = 0.7f;
        private float addedLoadingNotificationTime;
        

        public void ShowNotification(NotificationType notificationType, bool hideLower)
        {
            if (notificationType == NotificationType.Loading)
            {
                // Only one loading request is pending; a newer call replaces it and restarts the
                // timer.
                loadingDelayedNotification = () => ShowNotificationInstant(notificationType, hideLower);
                // Real time ignores timescale; a call at 10.0 s shows on the first LateUpdate at
                // or after 10.7 s.
                addedLoadingNotificationTime = Time.realtimeSinceStartup;
            }
            else
            {
                ShowNotificationInstant(notificationType, hideLower);
            }
        }

        private void ShowNotificationInstant(NotificationType notificationType, bool hideLower)
        {
            // Any active notification with a higher enum value blocks this one entirely, including
            // the hideLower step.
            if (_notificationContents.Any(x => (int)x.ContentType > (int)notificationType && x.IsActive))
                return;
            // Lower notifications are hidden even while blocked, because the block check comes
            // afterwards.
            if (hideLower)
                _notificationContents.ForEach(notification =>
                {
                    if ((int)notification.ContentType < (int)notificationType)
                        notification.Hide();

                });
            if (_blocked)
                return;
            // If no prefab produced this type, nothing is shown.
            var notificationContent =
                _notificationContents.FirstOrDefault(content => content.ContentType == notificationType);
            if (notificationContent != null)
                notificationContent.Show();
        }

        public void HideNotification(NotificationType notificationType)
        {
            var notificationContent =
                _notificationContents.FirstOrDefault(
                    content => content.ContentType == notificationType);
            if (notificationContent != null)
                notificationContent.Hide();

            // Hiding any type, not only Loading, cancels the pending loading notification.
            loadingDelayedNotification = null;
        }

        public void HideNotifications()
        {
            _notificationContents.ForEach(notification => notification.Hide());
            loadingDelayedNotification = null;
        }

        public void Block()
        {
            _blocked = true;
        }

        public void Unblock()
        {
            _blocked = false;
        }

        public void Hide()
        {
            // Deactivates only the container; individual notifications keep their shown or hidden
            // state.
            _contentContainer.SetActive(false);
            loadingDelayedNotification = null;
        }

        public void Show()
        {
            _contentContainer.SetActive(true);
        }

        private void Release()
        {
            _notificationContents.ForEach(notification => Destroy(notification.gameObject));
            _notificationContents.Clear();

            // Re-initialising also clears any block.
            _blocked = false;
            loadingDelayedNotification = null;
        }

        private void LateUpdate()
        {
            ProcessDelayedNotification();
        }

        private void ProcessDelayedNotification()
        {

            if (loadingDelayedNotification != null && Time.realtimeSinceStartup >= addedLoadingNotificationTime + loadingNotificationDelay)
            {
                try
                {
                    // Exceptions are logged rather than thrown, and the action is cleared
                    // afterwards so a failing one doesn't rerun every frame.
                    loadingDelayedNotification();
                }
                catch (System.Exception ex)
                {
                    Debug.LogException(ex);
                }

                loadingDelayedNotification = null;
            }
        }

        #endregion Methods
    }
}
