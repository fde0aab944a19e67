/*
 * Maps a type name string to a Type. A chain of exact, case-sensitive comparisons returns
 * UnityEngine.Transform or one of the listed animation types directly. Any other name, including
 * null, falls back to FindTypeIgnoringNamespaces, first on the assembly defining AnimatedColor and
 * then on the one defining Transform.
 */
using QUATELOR.Common.NAnimation.Animated;
using QUATELOR.Common;
using System;
using UnityEngine;

namespace VSM.Scripts
{
    public static class ViewStateControllerTypeSearcher
    {
        /// <summary>
        /// Returns null only when both fallback searches return null. For example, "AnimatedScale"
        /// returns typeof(AnimatedScale) with no assembly search, while "animatedscale" matches no
        /// comparison and goes to the fallback.
        /// </summary>
        public static Type SearchForType(string name)
        {
            Type result = null;
            // Only the fully qualified name matches here; bare "Transform" skips this branch and
            // is looked up by the fallback.
            if (name == "UnityEngine.Transform")
            {
                result = typeof (UnityEngine.Transform);
            }
            else if (name == "AnimatedAlpha")
            {
                result = typeof(AnimatedAlpha);
            }
            else if (name == "AnimatedXPosition")
            {
                result = typeof(AnimatedXPosition);
            }
            else if (name == "AnimatedColor")
            {
                result = typeof(AnimatedColor);
            }
            else if (name == "AnimatedTextGradient")
            {
                result = typeof (AnimatedTextGradient);
            }
            else if (name == "AnimatedTextEffectColor")
            {
                result = typeof (AnimatedTextEffectColor);
            }
            else if (name == "AnimatedVisibility")
            {
                result = typeof (AnimatedVisibility);
            }
            else if (name == "AnimatedUILabelSize")
            {
                result = typeof (AnimatedUILabelSize);
            }
            else if (name == "AnimatedUILabelEffect")
            {
                result = typeof(AnimatedUILabelEffect);
            }
            else if (name == "AnimatedAnchors")
            {
                result = typeof(AnimatedAnchors);
            }
            else if (name == "AnimatedSpriteSwitch")
            {
                result = typeof(AnimatedSpriteSwitch);
            }
            else if (name == "AnimatedLocaleIdSwitch")
            {
                result = typeof (AnimatedLocaleIdSwitch);
            }
            else if (name == "AnimatedScale")
            {
                result = typeof (AnimatedScale);
            }
            else if (name == "CircleRotator")
            {
                result = typeof (CircleRotator);
            }
            else if (name == "AnimatedYPosition")
            {
                result = typeof (AnimatedYPosition);
            }
           
            // The ?? means the Transform assembly is searched only when the AnimatedColor assembly
            // search returns null.
            if (result == null)
            {
                result = typeof(AnimatedColor).Assembly.FindTypeIgnoringNamespaces(name) ?? 
                    typeof(UnityEngine.Transform).Assembly.FindTypeIgnoringNamespaces(name);
            }
            return result;
        }
    }
}
