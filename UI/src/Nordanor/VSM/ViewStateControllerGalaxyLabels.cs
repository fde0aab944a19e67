/*
 * Turns a requested view-state value into either nothing, an immediate assignment or a tween, for
 * a fixed set of component-name and property-name pairs. GetTweenTo compares the component's
 * current value with the target packed in a Vector4 and returns null when they already match. At
 * zero tween time it writes the value at once through SetValue and returns null, and otherwise it
 * builds a TweenTo from the current value to the target. SetValue assigns the same pairs directly,
 * so both switches must list matching pairs for the zero-time path to avoid the base setter.
 * Unmatched pairs go to the ViewStateControllerWithPresetup versions.
 */
using QUATELOR.Common.NAnimation.Animated;
using Nordanor.VSM;
using UnityEngine;

namespace Nordanor.VSM
{
    /// <summary>
    /// Label controller that handles known component/property pairs directly instead of through the
    /// generic base path; anything unmatched falls through to the base and gets logged.
    /// </summary>
    public class ViewStateControllerGalaxyLabels : ViewStateControllerWithPresetup
    {
        /// <summary>
        /// Returns null when no tween is needed, either because the value already matches or
        /// because it was applied at once for a zero tween time.
        /// </summary>
        protected override TweenTo GetTweenTo(Component component, string componentName, string property, Vector4 value, byte mask, float tweenTime, DG.Tweening.Ease ease)
        {
            // Dispatch is on the componentName string, not on the component's runtime type. The
            // "as" cast then checks that the two agree, and a mismatch leaves the variable null so
            // the case breaks to the fallback below.
            switch (componentName)
            {
                case "AnimatedColor":
                    AnimatedColor animatedColor = component as AnimatedColor;
                    if (animatedColor != null && property == "Color")
                    {
                        // Only channels selected by the mask take the new value; the others keep
                        // the current colour.
                        Vector4 realValue = GetRealTweenValue(animatedColor.Color, value, mask);
                        // The cast maps x, y, z and w of the masked vector to r, g, b and a for
                        // the comparison.
                        if (animatedColor.Color == (Color)realValue) return null;
                        // A zero duration is set directly instead of starting a tween of length
                        // zero.
                        if (System.Math.Abs(tweenTime) < float.Epsilon)
                        {
                            // The masked value is passed here, so SetValue receives a whole colour
                            // whose unmasked channels are copied from the current one.
                            SetValue(component, componentName, property, realValue);
                            return null;
                        }
                        // The start value is the current colour converted to Vector4, so the tween
                        // runs over all four channels.
                        return new TweenTo(animatedColor.Color, realValue, tweenTime, ease);
                    }
                    break;

                case "AnimatedUILabelSize":
                    AnimatedUILabelSize animatedUILabelSize = component as AnimatedUILabelSize;
                    if (animatedUILabelSize != null && property == "Size")
                    {
                        // Scalar properties read only the x component of the packed vector.
                        float targetValue = value.x;
                        // The mask argument plays no part for scalar properties. For example, with
                        // Size 12 and x 12 this returns null, while x 14 with tweenTime 0.3 yields
                        // a tween from (12,0) to (14,0).
                        if (System.Math.Abs(animatedUILabelSize.Size - targetValue) < float.Epsilon) return null;
                        if (System.Math.Abs(tweenTime) < float.Epsilon)
                        {
                            // The two-argument Vector4 constructor leaves z and w at zero;
                            // SetValue reads only x.
                            SetValue(component, componentName, property, new Vector4(targetValue, 0));
                            return null;
                        }

                        // Scalar values are packed into x with y zero so they can share the vector
                        // tween type.
                        return new TweenTo(new Vector4(animatedUILabelSize.Size, 0), new Vector4(targetValue, 0), tweenTime, ease);
                    }
                    break;

                // The key is the full type name, unlike the short names used for the animated
                // components.
                case "UnityEngine.Transform":
                    Transform transform = component as Transform;
                    // Only localPosition is handled here; any other Transform property reaches the
                    // base implementation.
                    if (transform != null && property == "localPosition")
                    {
                        // The current Vector3 becomes a Vector4 with w zero before the mask is
                        // applied.
                        Vector4 realValue = GetRealTweenValue(transform.localPosition, value, mask);
                        // Only x, y and z take part in the comparison, so a w left in the masked
                        // value does not force a tween.
                        if (transform.localPosition == (Vector3)realValue) return null;
                        if (System.Math.Abs(tweenTime) < float.Epsilon)
                        {
                            SetValue(component, componentName, property, realValue);
                            return null;
                        }
                        return new TweenTo(transform.localPosition, realValue, tweenTime, ease);
                    }
                    break;

                case "AnimatedUILabelEffect":
                    AnimatedUILabelEffect animatedUILabelEffect = component as AnimatedUILabelEffect;
                    if (animatedUILabelEffect != null)
                    {
                        // The property strings carry an m_ prefix, while the members read and
                        // written are EffectColor and EffectDistance; only the string is matched.
                        if (property == "m_EffectColor")
                        {
                            Vector4 realValue = GetRealTweenValue(animatedUILabelEffect.EffectColor, value, mask);
                            if (animatedUILabelEffect.EffectColor == (Color)realValue) return null;
                            if (System.Math.Abs(tweenTime) < float.Epsilon)
                            {
                                SetValue(component, componentName, property, realValue);
                                return null;
                            }
                            // A component with neither property name falls out of both checks and
                            // reaches the logged fallback.
                            return new TweenTo(animatedUILabelEffect.EffectColor, realValue, tweenTime, ease);
                        }
                        if (property == "m_EffectDistance")
                        {
                            Vector4 realValue = GetRealTweenValue(animatedUILabelEffect.EffectDistance, value, mask);
                            // The comparison is on the Vector2 projection, so z and w of the
                            // masked value are ignored.
                            if (animatedUILabelEffect.EffectDistance == (Vector2)realValue) return null;
                            if (System.Math.Abs(tweenTime) < float.Epsilon)
                            {
                                SetValue(component, componentName, property, realValue);
                                return null;
                            }
                            // The start value is the Vector2 distance widened to a Vector4, with z
                            // and w zero.
                            return new TweenTo(animatedUILabelEffect.EffectDistance, realValue, tweenTime, ease);
                        }
                    }
                    break;

                case "AnimatedSpriteSwitch":
                    AnimatedSpriteSwitch animatedSpriteSwitch = component as AnimatedSpriteSwitch;
                    if (animatedSpriteSwitch != null && property == "m_CurrentSpriteIndex")
                    {
                        // The sprite index travels as a float in x, and the mask is ignored, as
                        // for the other scalars.
                        float targetValue = value.x;
                        // The epsilon test against an index works out to an exact match; index 2
                        // against target 2 returns null, index 2 against 3 goes on.
                        if (System.Math.Abs(animatedSpriteSwitch.CurrentSpriteIndex - targetValue) < float.Epsilon) return null;
                        if (System.Math.Abs(tweenTime) < float.Epsilon)
                        {
                            SetValue(component, componentName, property, new Vector4(targetValue, 0));
                            return null;
                        }

                        return new TweenTo(new Vector4(animatedSpriteSwitch.CurrentSpriteIndex, 0), new Vector4(targetValue, 0), tweenTime, ease);
                    }
                    break;
                
                // SetValue has no case for this component, so the direct assignment below is what
                // keeps it off the base setter.
                case "AnimatedVisibility":
                    AnimatedVisibility animatedVisibility = component as AnimatedVisibility;
                    if (animatedVisibility != null && property == "Visible")
                    {
                        // Any nonzero x counts as visible.
                        bool visible = System.Convert.ToBoolean(value.x);
                        // For example, x 0 gives false and x 0.5 gives true; an unchanged flag
                        // returns before anything is assigned.
                        if (animatedVisibility.Visible == visible) return null;
                        // ignore tween
                        animatedVisibility.Visible = visible;
                        // Null is returned even for a positive tween time, so visibility changes
                        // at once and the ease has no effect.
                        return null;
                    }
                    break;
                
                case "AnimatedAnchors":
                    AnimatedAnchors animatedAnchors = component as AnimatedAnchors;
                    if (animatedAnchors != null)
                    {
                        // Both anchor properties are tweened here, but SetValue below handles only
                        // PTopAnchorAbs directly; PTopAnchor goes through the base setter.
                        if (property == "PTopAnchorAbs")
                        {
                            float targetValue = value.x;
                            // The anchor values are compared and tweened through x alone, like the
                            // other scalar properties.
                            if (System.Math.Abs(animatedAnchors.PTopAnchorAbs - targetValue) < float.Epsilon) return null;
                            if (System.Math.Abs(tweenTime) < float.Epsilon)
                            {
                                SetValue(component, componentName, property, new Vector4(targetValue, 0));
                                return null;
                            }

                            return new TweenTo(new Vector4(animatedAnchors.PTopAnchorAbs, 0), new Vector4(targetValue, 0), tweenTime, ease);
                        }
                        if (property == "PTopAnchor")
                        {
                            float targetValue = value.x;
                            if (System.Math.Abs(animatedAnchors.PTopAnchor - targetValue) < float.Epsilon) return null;
                            if (System.Math.Abs(tweenTime) < float.Epsilon)
                            {
                                // With zero tween time this call reaches the base setter, since
                                // the SetValue switch has no PTopAnchor case.
                                SetValue(component, componentName, property, new Vector4(targetValue, 0));
                                return null;
                            }

                            // For a positive tween time this branch returns a tween like
                            // PTopAnchorAbs does.
                            return new TweenTo(new Vector4(animatedAnchors.PTopAnchor, 0), new Vector4(targetValue, 0), tweenTime, ease);
                        }
                    }
                    break;
                
                case "AnimatedAlpha":
                    AnimatedAlpha animatedAlpha = component as AnimatedAlpha;
                    if (animatedAlpha != null && property == "Alpha")
                    {
                        float targetValue = value.x;
                        // For example, Alpha 1 with x 0 and tweenTime 0.25 yields a tween from
                        // (1,0) to (0,0); with tweenTime 0 the alpha is set to 0 at once.
                        if (System.Math.Abs(animatedAlpha.Alpha - targetValue) < float.Epsilon) return null;
                        if (System.Math.Abs(tweenTime) < float.Epsilon)
                        {
                            SetValue(component, componentName, property, new Vector4(targetValue, 0));
                            return null;
                        }

                        return new TweenTo(new Vector4(animatedAlpha.Alpha, 0), new Vector4(targetValue, 0), tweenTime, ease);
                    }
                    break;
            }
            // Reaching here means the pair was not matched above, including a cast failure or an
            // unknown property name.
            if (uLogger.CanSendLog())
                uLogger.Log(componentName + " " + property + " is not optimized");
            // Mask, tween time and ease are passed on unchanged, so the base path gets the same
            // request this method received.
            return base.GetTweenTo(component, componentName, property, value, mask, tweenTime, ease);
        }

        /// <summary>
        /// Direct setter matching the pairs in GetTweenTo; unmatched pairs go to the base
        /// implementation.
        /// </summary>
        protected override void SetValue(Component component, string componentName, string property, Vector4 value)
        {
            // The cases mirror GetTweenTo, and GetTweenTo calls this method for its zero-time
            // assignments.
            switch (componentName)
            {
                case "AnimatedColor":
                    AnimatedColor animatedColor = component as AnimatedColor;
                    if (animatedColor != null && property == "Color")
                    {
                        // The Vector4 converts implicitly to Color, x to w becoming r to a.
                        animatedColor.Color = value;
                        return;
                    }
                    break;
                
                case "AnimatedUILabelSize":
                    AnimatedUILabelSize animatedUILabelSize = component as AnimatedUILabelSize;
                    if (animatedUILabelSize != null && property == "Size")
                    {
                        // Scalar setters take only value.x.
                        animatedUILabelSize.Size = value.x;
                        return;
                    }
                    break;

                case "UnityEngine.Transform":
                    Transform transform = component as Transform;
                    if (transform != null && property == "localPosition")
                    {
                        // The implicit Vector4 to Vector3 conversion drops w.
                        transform.localPosition = value;
                        return;
                    }
                    break;
                
                case "AnimatedUILabelEffect":
                    AnimatedUILabelEffect animatedUILabelEffect = component as AnimatedUILabelEffect;
                    if (animatedUILabelEffect != null)
                    {
                        if (property == "m_EffectColor")
                        {
                            animatedUILabelEffect.EffectColor = value;
                            return;
                        }
                        if (property == "m_EffectDistance")
                        {
                            // The implicit Vector4 to Vector2 conversion drops z and w.
                            animatedUILabelEffect.EffectDistance = value;
                            return;
                        }
                    }
                    break;
                
                case "AnimatedSpriteSwitch":
                    AnimatedSpriteSwitch animatedSpriteSwitch = component as AnimatedSpriteSwitch;
                    if (animatedSpriteSwitch != null && property == "m_CurrentSpriteIndex")
                    {
                        // The float in x is assigned as is, without rounding to a whole index.
                        animatedSpriteSwitch.CurrentSpriteIndex = value.x;
                        return;
                    }
                    break;
                
                case "AnimatedAnchors":
                    AnimatedAnchors animatedAnchors = component as AnimatedAnchors;
                    // PTopAnchor is absent here, so a zero-time PTopAnchor request from GetTweenTo
                    // is written by the base setter.
                    if (animatedAnchors != null && property == "PTopAnchorAbs")
                    {
                        animatedAnchors.PTopAnchorAbs = value.x;
                        return;
                    }
                    break;
                
                case "AnimatedAlpha":
                    AnimatedAlpha animatedAlpha = component as AnimatedAlpha;
                    if (animatedAlpha != null && property == "Alpha")
                    {
                        // Like the other scalar setters, y, z and w of the vector are ignored.
                        animatedAlpha.Alpha = value.x;
                        return;
                    }
                    break;
            }
            // Unmatched names, failed casts and unlisted properties, including AnimatedVisibility
            // and PTopAnchor, all end up here.
            base.SetValue(component, componentName, property, value);
        }
    }
}
