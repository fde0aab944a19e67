/*
 * Tints a button label through a ColorAnimationWidget. Pressing snaps it to PressedColor and
 * dragging out snaps it back to DefaultColor. A click snaps to the pressed color and then fades to
 * the default over AnimationTime with AnimationEase. Button events are heard only while the
 * component is enabled, and each enable resets the label to the default color.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Widgets.Buttons;
using UnityEngine;

public class ButtonLabelColorMasterAnimationWidget : MonoBehaviour, IMasterAnimationWidget
{
    public Color DefaultColor;
    public Color PressedColor;
    [SerializeField] private NBaseButton _button;
    [SerializeField] private ColorAnimationWidget _colorWidget;
    public float AnimationTime = 0.25f;
    public Ease AnimationEase = Ease.OutSine;
    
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
        // Paired with the AddIfNotPresent call in OnEnable, so the handler is registered only
        // while the component is enabled.
        _button.onClick.RemoveIfPresent(Clicked);
    }

    private void SetState(bool isPressed)
    {
        _colorWidget.SetTo(isPressed ? PressedColor : DefaultColor);
    }

    private void StateChanged(UIButtonColor.State state)
    {
        if (state == UIButtonColor.State.Pressed)
            SetState(true);
    }

    private void DraggedOut()
    {
        SetState(false);
    }

    private void Clicked()
    {
        // Setup also replaces the widget's completion callbacks with none, so earlier callbacks do
        // not fire for this fade.
        _colorWidget.Setup(AnimationTime, AnimationEase);

        // Snapping first makes the fade always start from PressedColor, even when no press event
        // came before the click. SetTo also stops a running tween without fast-forwarding it.
        SetState(true);

        _colorWidget.AnimateTo(DefaultColor);
    }
}
