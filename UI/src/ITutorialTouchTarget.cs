/*
 * Interface with a single Update taking a UIWidget, its parent transform and Vector4 padding.
 */
using UnityEngine;

public interface ITutorialTouchTarget
{
    void Update(UIWidget tutorialWidget, Transform tutorialWidgetParentTransform, Vector4 padding);
}
