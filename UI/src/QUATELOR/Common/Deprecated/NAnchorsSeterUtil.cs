/*
 * Static helpers that set the target, relative and absolute values of a UI rect's four anchor
 * sides. Relative picks a point across the target, with 0 at its left or bottom edge and 1 at its
 * right or top edge, as the single-side defaults show, and absolute adds a pixel offset from that
 * point. Copying and the single-side and paired setters finish with ResetAnchors and UpdateAnchors
 * so the rect applies the change at once, while the bulk setters leave that step out. Every helper
 * overwrites whatever anchoring those sides had before.
 */
using UnityEngine;

namespace QUATELOR.Common.Deprecated
{
    public static class NAnchorsSeterUtil
    {
        /// <summary>
        /// Only the targets are cleared; the relative and absolute values stay as they were, and no
        /// reset or update runs.
        /// </summary>
        public static void UnAnchor(UIRect uiRect)
        {
            // Clearing the targets detaches every side from its anchor.
            uiRect.topAnchor.target = null;
            uiRect.bottomAnchor.target = null;
            uiRect.leftAnchor.target = null;
            uiRect.rightAnchor.target = null;
        }

        public static void CopyAnchors(UIRect destRect, UIRect sourceRect)
        {
            destRect.topAnchor.target = sourceRect.topAnchor.target;
            destRect.bottomAnchor.target = sourceRect.bottomAnchor.target;
            destRect.leftAnchor.target = sourceRect.leftAnchor.target;
            destRect.rightAnchor.target = sourceRect.rightAnchor.target;

            destRect.topAnchor.absolute = sourceRect.topAnchor.absolute;
            destRect.bottomAnchor.absolute = sourceRect.bottomAnchor.absolute;
            destRect.leftAnchor.absolute = sourceRect.leftAnchor.absolute;
            destRect.rightAnchor.absolute = sourceRect.rightAnchor.absolute;

            destRect.topAnchor.relative = sourceRect.topAnchor.relative;
            destRect.bottomAnchor.relative = sourceRect.bottomAnchor.relative;
            destRect.leftAnchor.relative = sourceRect.leftAnchor.relative;
            destRect.rightAnchor.relative = sourceRect.rightAnchor.relative;


            // Reset and update run after all twelve values are copied, so the rect recomputes its
            // layout once from the complete set.
            destRect.ResetAnchors();
            destRect.UpdateAnchors();
        }

        /// <summary>
        /// Sets relative 1 on all four sides, so left and bottom are also measured from the
        /// target's right and top edges; no reset or update follows.
        /// </summary>
        public static void SetAbsoluteAnchors(UIRect uiRect, Transform leftTarget, Transform rightTarget,
            Transform bottomTarget, Transform topTarget, int leftAbs = 0, int rightAbs = 0, int bottomAbs = 0, int topAbs = 0)
        {
            uiRect.leftAnchor.target = leftTarget;
            uiRect.rightAnchor.target = rightTarget;
            uiRect.bottomAnchor.target = bottomTarget;
            uiRect.topAnchor.target = topTarget;

            uiRect.leftAnchor.relative = 1F;
            uiRect.rightAnchor.relative = 1F;
            uiRect.bottomAnchor.relative = 1F;
            uiRect.topAnchor.relative = 1F;

            uiRect.leftAnchor.absolute = leftAbs;
            uiRect.rightAnchor.absolute = rightAbs;
            uiRect.bottomAnchor.absolute = bottomAbs;
            uiRect.topAnchor.absolute = topAbs;
        }

        /// <summary>
        /// Uses the side-matched relative values 0, 1, 0, 1, so each offset is taken from the
        /// same-named edge of its target; no reset or update follows.
        /// </summary>
        public static void SetAbsoluteAnchorsFixed(UIRect uiRect, Transform leftTarget, Transform rightTarget,
            Transform bottomTarget, Transform topTarget, int leftAbs = 0, int rightAbs = 0, int bottomAbs = 0, int topAbs = 0)
        {
            uiRect.leftAnchor.target = leftTarget;
            uiRect.rightAnchor.target = rightTarget;
            uiRect.bottomAnchor.target = bottomTarget;
            uiRect.topAnchor.target = topTarget;

            uiRect.leftAnchor.relative = 0F;
            uiRect.rightAnchor.relative = 1F;
            uiRect.bottomAnchor.relative = 0F;
            uiRect.topAnchor.relative = 1F;

            uiRect.leftAnchor.absolute = leftAbs;
            uiRect.rightAnchor.absolute = rightAbs;
            uiRect.bottomAnchor.absolute = bottomAbs;
            uiRect.topAnchor.absolute = topAbs;
        }

        /// <summary>
        /// Passes one target to all four sides of the overload below.
        /// </summary>
        public static void SetAbsoluteAnchorsAbsolutely(UIRect uiRect, Transform target, int leftAbs = 0, int rightAbs = 0, int bottomAbs = 0, int topAbs = 0)
        {
            SetAbsoluteAnchorsAbsolutely(uiRect, target, target, target, target, leftAbs, rightAbs, bottomAbs, topAbs);
        }

        /// <summary>
        /// Makes exactly the same assignments as SetAbsoluteAnchorsFixed.
        /// </summary>
        public static void SetAbsoluteAnchorsAbsolutely(UIRect uiRect, Transform leftTarget, Transform rightTarget,
            Transform bottomTarget, Transform topTarget, int leftAbs = 0, int rightAbs = 0, int bottomAbs = 0, int topAbs = 0)
        {
            uiRect.leftAnchor.target = leftTarget;
            uiRect.rightAnchor.target = rightTarget;
            uiRect.bottomAnchor.target = bottomTarget;
            uiRect.topAnchor.target = topTarget;

            uiRect.leftAnchor.relative = 0F;
            uiRect.rightAnchor.relative = 1F;
            uiRect.bottomAnchor.relative = 0F;
            uiRect.topAnchor.relative = 1F;

            uiRect.leftAnchor.absolute = leftAbs;
            uiRect.rightAnchor.absolute = rightAbs;
            uiRect.bottomAnchor.absolute = bottomAbs;
            uiRect.topAnchor.absolute = topAbs;
        }

        /// <summary>
        /// Each single-side setter defaults to its own edge, top and right at 1 and bottom and left
        /// at 0, and resets and updates the rect.
        /// </summary>
        public static void SetTopAnchor(UIRect uiRect, Transform target, float relative = 1.0f, int absolute = 0)
        {
            SetAnchorPoint(uiRect, uiRect.topAnchor, target, relative, absolute);
        }
        public static void SetBottomAnchor(UIRect uiRect, Transform target, float relative = 0.0f, int absolute = 0)
        {
            SetAnchorPoint(uiRect, uiRect.bottomAnchor, target, relative, absolute);
        }

        public static void SetLeftAnchor(UIRect uiRect, Transform target, float relative = 0.0f, int absolute = 0)
        {
            SetAnchorPoint(uiRect, uiRect.leftAnchor, target, relative, absolute);
        }

        public static void SetRightAnchor(UIRect uiRect, Transform target, float relative = 1.0f, int absolute = 0)
        {
            SetAnchorPoint(uiRect, uiRect.rightAnchor, target, relative, absolute);
        }

        public static void SetLeftRightAnchor(UIRect uiRect, Transform target, int absolute = 0)
        {
            // The first side skips reset and update, so they run once, after both sides are set.
            SetAnchorPoint(uiRect, uiRect.leftAnchor, target, 0, absolute, false);
            // Negating the offset insets both sides equally: absolute 10 puts the left edge 10 px
            // inside the target's left edge and the right edge 10 px inside its right edge.
            SetAnchorPoint(uiRect, uiRect.rightAnchor, target, 1, -absolute);
        }

        public static void SetBottomTopAnchor(UIRect uiRect, Transform target, int absolute = 0)
        {
            SetAnchorPoint(uiRect, uiRect.bottomAnchor, target, 0, absolute, false);
            SetAnchorPoint(uiRect, uiRect.topAnchor, target, 1, -absolute);
        }

        public static void SetAnchorsLeftRight(this UIRect uiRect, Transform target, int left, int right)
        {
            // Offsets pass through unchanged, unlike SetLeftRightAnchor, so an inset on the right
            // needs a negative value, for example left 5 and right -5.
            SetAnchorPoint(uiRect, uiRect.leftAnchor, target, 0, left, false);
            SetAnchorPoint(uiRect, uiRect.rightAnchor, target, 1, right);
        }

        public static void SetAnchorsBottomTop(this UIRect uiRect, Transform target, int bot, int top)
        {
            SetAnchorPoint(uiRect, uiRect.bottomAnchor, target, 0, bot, false);
            SetAnchorPoint(uiRect, uiRect.topAnchor, target, 1, top);
        }

        /// <summary>
        /// With resetAndUpdateAnchors false only the three values change; a later call on another
        /// side with it true applies them all together.
        /// </summary>
        private static void SetAnchorPoint(UIRect uiRect, UIRect.AnchorPoint anchorPoint, Transform target, float relative, int absolute, bool resetAndUpdateAnchors = true)
        {
            anchorPoint.target = target;
            anchorPoint.absolute = absolute;
            anchorPoint.relative = relative;

            if (resetAndUpdateAnchors)
            {
                uiRect.ResetAnchors();
                uiRect.UpdateAnchors();
            }
        }
    }
}
