/*
 * Overrides GetTweenTo only to forward the component, property, value, mask, time and ease
 * unchanged to the base, so tween creation is inherited. Early state switches are still cached by
 * ViewStateControllerWithPresetup.
 */
using VSM.Scripts;
using Nordanor.VSM;
using UnityEngine;

public class ViewStateControllerVictoryDefeatNotificationReward : ViewStateControllerWithPresetup
{
    protected override TweenTo GetTweenTo(Component component, string componentName, string property, Vector4 value, byte mask, float tweenTime, DG.Tweening.Ease ease)
    {
        return base.GetTweenTo(component, componentName, property, value, mask, tweenTime, ease);
    }
}
