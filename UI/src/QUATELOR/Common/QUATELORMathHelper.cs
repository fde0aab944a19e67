/*
 * Measures the box that a set of NGUI widgets covers, in another transform's local space or in
 * world space, and widens a screen rectangle by a box collider. Both bounds methods gather widgets
 * through CollectWidgets, which applies the enabled, visibility and tag filters. They then fold
 * every widget's four world corners into a running min/max pair. HasTaggedAncestor walks up from
 * each widget toward the content root to apply the tag filter.
 */
using System.Collections.Generic;
using QUATELOR.Widgets.Deprecated;
using UnityEngine;

namespace QUATELOR.Common
{
    /// <summary>
    /// Widget bounds as NGUI measures them, with two extra choices: children of an object that
    /// carries the NTableDepricatedIgnoreTag script can be left out (the object's own widgets
    /// still count), and widgets that are not visible (alpha 0, disabled) can be skipped.
    /// </summary>
    public static class QUATELORMathHelper
    {
        public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content,
            bool considerInactive = false, bool considerChildren = true, bool ignoreChildrenOfTagged = false,
            bool onlyVisible = false)
        {
            if (relativeTo == null || content == null)
            {
                // Missing transforms give an empty box at the origin rather than an exception.
                return new Bounds(Vector3.zero, Vector3.zero);
            }

            var widgets = CollectWidgets(content, considerInactive, considerChildren, ignoreChildrenOfTagged, onlyVisible);
            if (widgets.Count == 0)
            {
                // With no widgets left after filtering, the result is a zero-size box at content's
                // pivot, expressed in relativeTo's space.
                return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
            }

            // Min and max start at the extreme float values, so the first corner replaces both.
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (var widget in widgets)
            {
                foreach (var corner in widget.worldCorners)
                {
                    // Each corner is taken into relativeTo's local space before comparing. The box
                    // is therefore axis-aligned in that space, not in world space.
                    var local = relativeTo.InverseTransformPoint(corner);
                    min = Vector3.Min(min, local);
                    max = Vector3.Max(max, local);
                }
            }

            // Starting from a zero box at min and encapsulating max gives center (min+max)/2 and
            // size max-min. For example, min (0,0,0) and max (100,40,0) give center (50,20,0) and
            // size (100,40,0).
            var bounds = new Bounds(min, Vector3.zero);
            bounds.Encapsulate(max);
            return bounds;
        }

        /// <summary>
        /// The same measure in world space.
        /// </summary>
        public static Bounds CalculateAbsoluteWidgetBounds(Transform content, bool considerInactive = false,
            bool considerChildren = true, bool ignoreChildrenOfTagged = false, bool onlyVisible = false)
        {
            if (content == null)
            {
                return new Bounds(Vector3.zero, Vector3.zero);
            }

            var widgets = CollectWidgets(content, considerInactive, considerChildren, ignoreChildrenOfTagged, onlyVisible);
            if (widgets.Count == 0)
            {
                // With no widgets, the result is a zero-size box at content's world position.
                return new Bounds(content.position, Vector3.zero);
            }

            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (var widget in widgets)
            {
                foreach (var corner in widget.worldCorners)
                {
                    min = Vector3.Min(min, corner);
                    max = Vector3.Max(max, corner);
                }
            }

            var bounds = new Bounds(min, Vector3.zero);
            bounds.Encapsulate(max);
            return bounds;
        }

        /// <summary>
        /// Widens the given screen rectangle (min/max in pixels, as the main camera sees it) by the
        /// eight corners of the box collider, so callers can fold several colliders into one box.
        /// </summary>
        public static void CalculateBoxColliderScreenBounds(BoxCollider collider, ref float minX, ref float maxX,
            ref float minY, ref float maxY)
        {
            // Camera.main is looked up on every call. Without a main camera or collider, the
            // rectangle is left untouched. For the first collider, callers start minX/minY high
            // and maxX/maxY low so its corners take over.
            var camera = Camera.main;
            if (collider == null || camera == null)
            {
                return;
            }

            var half = collider.size * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                // Bits 0, 1 and 2 of i pick the minus or plus half-size on x, y and z, so i from 0
                // to 7 covers all eight corners. For example, i = 5 (binary 101) gives (+x, -y,
                // +z).
                var local = collider.center + new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                // Corners go from local to world through the collider's transform, including its
                // rotation and scale, then to screen pixels. The screen z is not used.
                var screen = camera.WorldToScreenPoint(collider.transform.TransformPoint(local));
                minX = Mathf.Min(minX, screen.x);
                maxX = Mathf.Max(maxX, screen.x);
                minY = Mathf.Min(minY, screen.y);
                maxY = Mathf.Max(maxY, screen.y);
            }
        }

        private static List<UIWidget> CollectWidgets(Transform content, bool considerInactive, bool considerChildren,
            bool ignoreChildrenOfTagged, bool onlyVisible)
        {
            var result = new List<UIWidget>();
            // Without considerChildren, only widgets on content itself are taken.
            // GetComponentsInChildren also includes content's own widgets, and inactive objects
            // only when considerInactive is set.
            var candidates = considerChildren
                ? content.GetComponentsInChildren<UIWidget>(considerInactive)
                : content.GetComponents<UIWidget>();
            foreach (var widget in candidates)
            {
                // Disabled widget components are dropped unless considerInactive is set, matching
                // the inactive-object choice above.
                if (widget == null || (!considerInactive && !widget.enabled))
                {
                    continue;
                }

                if (onlyVisible && !widget.isVisible)
                {
                    continue;
                }

                // Only ancestors strictly between the widget and content are checked. A tagged
                // object's own widgets, or a tagged content root, never cause exclusion.
                if (ignoreChildrenOfTagged && HasTaggedAncestor(widget.transform, content))
                {
                    continue;
                }

                result.Add(widget);
            }

            return result;
        }

        /// <summary>
        /// True when an object between the widget (exclusive) and the content root (exclusive)
        /// carries the ignore tag script.
        /// </summary>
        private static bool HasTaggedAncestor(Transform widget, Transform content)
        {
            // The walk stops at content or at the scene root, so for a widget outside content it
            // climbs all the way up.
            for (var ancestor = widget.parent; ancestor != null && ancestor != content; ancestor = ancestor.parent)
            {
                if (ancestor.GetComponent<NTableDepricatedIgnoreTag>() != null)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
