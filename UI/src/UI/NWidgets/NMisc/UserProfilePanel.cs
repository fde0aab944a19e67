/*
 * Copies the game client's user name into a label at start. Each frame after that, it copies the
 * name again if it differs, skipping frames that have no label or no user.
 */
using Facebook.Unity;
using UnityEngine;

namespace UI.NWidgets.NMisc
{
    /// <summary>
    /// User Profile Panel
    /// </summary>
    public class UserProfilePanel : MonoBehaviour
    {
        public UILabel userName;

        protected void Start()
        {
            if (userName != null)
            {
                userName.text = GameClient.Instance.User.Name;
            }
        }

        protected void Update()
        {
            if (userName == null)
            {
                return;
            }

            if (GameClient.Instance.User == null)
            {
                return;
            }

            // Comparing first avoids reassigning the label text on frames when the name is
            // unchanged.
            if (GameClient.Instance.User.Name != userName.text)
            {
                userName.text = GameClient.Instance.User.Name;
            }
        }
    }
}
