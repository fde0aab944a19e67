/*
 * Switches a button between an "up" and a "down" look by activating one of two GameObjects, driven
 * by an NBaseButton's events. OnEnable subscribes to the button and resets to the up look, and
 * OnDisable removes the same subscriptions. A Pressed state shows the down object, and a drag-out
 * or a click brings back the up object.
 */
using Core.Utilities.Extensions;
using QUATELOR.Widgets.Buttons;
using UnityEngine;

public class NButtonStateChanger : MonoBehaviour
{
    [SerializeField] private NBaseButton _button;
    [SerializeField] private GameObject _upState;
    [SerializeField] private GameObject _downState;

    private void OnEnable()
    {
        _button.OnStateChanged += StateChanged;
        _button.OnDraggedOut += DraggedOut;
        _button.onClick.AddIfNotPresent(Clicked);
        SetState(false);
    }

    private void OnDisable()
    {
        _button.OnStateChanged -= StateChanged;
        _button.OnDraggedOut -= DraggedOut;
        _button.onClick.RemoveIfPresent(Clicked);
    }

    private void SetState(bool isPressed)
    {
        _upState.gameObject.SetActive(!isPressed);
        _downState.gameObject.SetActive(isPressed);
    }

    private void StateChanged(UIButtonColor.State state)
    {
        // Only Pressed is acted on, so Normal, Hover and Disabled keep the current look and a
        // return to up relies on DraggedOut or Clicked.
        if (state == UIButtonColor.State.Pressed)
        {
            SetState(true);
        }
    }

    private void DraggedOut()
    {
        SetState(false);
    }

    private void Clicked()
    {
        SetState(false);
    }
}
