/*
 * Gives quest list items their own component type, found by exact type with GetComponent in the
 * quest screen view, while every override forwards unchanged to
 * SizePositionAnimatedFollowWidgetComponent.
 */
using UnityEngine;

namespace QUATELOR.Widgets
{
    /// <summary>
    /// Passes each call to the base class; SetPlaceholderOverride calls the
    /// base override.
    /// </summary>
    public class NQuestSizePositionAnimatedFollowWidgetComponent : SizePositionAnimatedFollowWidgetComponent
    {
        /// <summary>
        /// A quest prefab without this component makes GetComponent return null, and that null is
        /// passed to the fold controller in the widget array.
        /// </summary>
        public override void Setup(UIWidget placeholder)
        {
            base.Setup(placeholder);
        }

        public override void SetPlaceholderOverride(UIWidget placeholderOverride)
        {
            base.SetPlaceholderOverride(placeholderOverride);
        }

        public override void ReleasePlaceholderOverride()
        {
            base.ReleasePlaceholderOverride();
        }

        public override void Checkpoint()
        {
            base.Checkpoint();
        }

        public override void UpdateAnimation(float interpolation)
        {
            base.UpdateAnimation(interpolation);
        }
    }
}
