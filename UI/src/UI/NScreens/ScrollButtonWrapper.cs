/*
 * Relays press and click messages from this object to a target button with SendMessage. It also
 * keeps a frame countdown that, while a press is pending, sends a press once the count reaches
 * zero. Any drag cancels a pending press.
 */
using UnityEngine;

namespace UI.NScreens
{
    public class ScrollButtonWrapper : MonoBehaviour
    {
        [SerializeField]
        private GameObject _targetButton;

        private bool _pressPending;
        private int _framesToPress;
        
        private void OnPress(bool pressed)
        {
            // SendMessage makes Unity log an error if the target has no OnPress receiver.
            _targetButton.SendMessage("OnPress", pressed);
        }

        private void OnClick()
        {
            _targetButton.SendMessage("OnClick");
        }

        private void OnDrag(Vector2 delta)
        {
            _pressPending = false;
        }

        private void LateUpdate()
        {
            if (_pressPending)
            {
                if (_framesToPress == 0)
                {
                    _targetButton.SendMessage("OnPress", true);
                    _pressPending = false;
                }
                else
                {
                    // Counts down one frame per LateUpdate until the delayed press is due.
                    _framesToPress--;
                }
            }
        }
    }
}
