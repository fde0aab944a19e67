using UnityEngine;

namespace QUATELOR.Notifications
{
    /// <summary>
    /// One notification panel of the notification system (loading, connection lost...): shown and hidden by the
    /// system, which ranks the panels by their ContentType.
    /// </summary>
    public class NotificationContent : MonoBehaviour
    {
        [SerializeField] private NotificationType _contentType;

        public NotificationType ContentType => _contentType;

        public bool IsActive { get; private set; }

        public void Show()
        {
            IsActive = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            IsActive = false;
            gameObject.SetActive(false);
        }
    }
}
