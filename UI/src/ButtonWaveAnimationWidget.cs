/*
 * Plays a wave effect on a button. On press the wave shows at full alpha and unit scale, and
 * dragging out hides it. A secondary click fades it out linearly over HideAnimationTime while it
 * grows to HideScale over ScaleAnimationTime. Button events are heard only while the component is
 * enabled, and the wave starts hidden.
 */
using Core.Utilities.Extensions;
using DG.Tweening;
using QUATELOR.Common.NAnimation.AnimationWidgets;
using QUATELOR.Widgets.Buttons;
using UnityEngine;

public class ButtonWaveAnimationWidget : MonoBehaviour
{
    public float ScaleAnimationTime = 0.65f;
    public float HideAnimationTime = 0.55f;

    public Vector3 HideScale = new Vector3(1.4f, 1.4f, 1f);
    public Ease HideAnimationEase = Ease.InQuad;

    [SerializeField] private NBaseButton _button;
    [SerializeField] private ScaleAnimationWidget _scaleWidget;
    [SerializeField] private AlphaAnimationWidget _alphaWidget;

    private void OnEnable()
    {
        _button.OnStateChanged += StateChanged;
        _button.OnDraggedOut += DraggedOut;
        // Listens on SecondaryOnClick, not on onClick, unlike the label color widget.
        _button.SecondaryOnClick.AddIfNotPresent(Clicked);
        SetState(false);
    }

    private void OnDisable()
    {
        _button.OnStateChanged -= StateChanged;
        _button.OnDraggedOut -= DraggedOut;
        _button.SecondaryOnClick.RemoveIfPresent(Clicked);
    }

    private void SetState(bool isVisible)
    {
        _alphaWidget.SetTo(isVisible ? 1 : 0);
        // Scale goes back to one in both states, so each new wave starts from rest size.
        _scaleWidget.SetTo(Vector3.one);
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
        // Alpha and scale get separate durations and eases. With the defaults the wave is fully
        // transparent at 0.55 s but keeps growing until 0.65 s, and HideAnimationEase shapes only
        // the scale.
        _alphaWidget.Setup(HideAnimationTime, Ease.Linear);
        _scaleWidget.Setup(ScaleAnimationTime, HideAnimationEase);

        // Resets to alpha 1 and scale one, so the tweens below always start from the same values.
        SetState(true);

        _alphaWidget.AnimateTo(0);
        _scaleWidget.AnimateTo(HideScale);
    }
}
