/*
 * Fits a tutorial highlight widget over a touch target. It finds the target's rectangle, converts
 * it into the local space of the widget's parent, grows it by padding and applies it with SetRect.
 * The two 3D variants start from the screen bounds of box colliders and turn them into world
 * points through the UI camera. The widget variant reads an NGUI rect's world corners directly.
 */
using Client.Base;
using Game;
using UnityEngine;

public class TutorialTouchTarget3d : ITutorialTouchTarget
{
    private BoxCollider _target;

    public TutorialTouchTarget3d(BoxCollider target)
    {
        _target = target;
    }

    public void Update(UIWidget tutorialWidget, Transform tutorialWidgetParentTransform, Vector4 padding)
    {
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        QUATELOR.Common.QUATELORMathHelper.CalculateBoxColliderScreenBounds(_target, ref minX, ref maxX, ref minY, ref maxY);

        var targetCamera = UICamera.mainCamera;
        var worldMin = targetCamera.ScreenToWorldPoint(new Vector3(minX, minY));
        var worldMax = targetCamera.ScreenToWorldPoint(new Vector3(maxX, maxY));
        // Padding grows the box outward: x from the left, w from the bottom, z to the right and y
        // to the top. For example, localMin (10,20), localMax (110,70) and padding (5,2,5,3) give
        // SetRect(5, 17, 110, 55).
        var localMin = tutorialWidgetParentTransform.InverseTransformPoint(worldMin) - new Vector3(padding.x, padding.w);
        var localMax = tutorialWidgetParentTransform.InverseTransformPoint(worldMax) + new Vector3(padding.z, padding.y);
        tutorialWidget.SetRect(localMin.x, localMin.y, localMax.x - localMin.x, localMax.y - localMin.y);
    }
}
public class TutorialTouchTarget3dContainer : ITutorialTouchTarget
{
    private BoxCollider[] _targets;

    public TutorialTouchTarget3dContainer(GameObject target)
    {
        // Passing true also collects colliders on inactive children, and the list is gathered only
        // once, at construction.
        _targets = target.GetComponentsInChildren<BoxCollider>(true);
    }

    public void Update(UIWidget tutorialWidget, Transform tutorialWidgetParentTransform, Vector4 padding)
    {
        float minX = float.MaxValue;
        float minY = float.MaxValue;
        float maxX = float.MinValue;
        float maxY = float.MinValue;
        // The same four values are passed by reference on every iteration, so the bounds carry
        // over from one collider to the next. If there are no colliders, the values keep their
        // starting extremes.
        foreach (var target in _targets)
        {
            QUATELOR.Common.QUATELORMathHelper.CalculateBoxColliderScreenBounds(target, ref minX, ref maxX, ref minY, ref maxY);
        }

        var targetCamera = UICamera.mainCamera;
        var worldMin = targetCamera.ScreenToWorldPoint(new Vector3(minX, minY));
        var worldMax = targetCamera.ScreenToWorldPoint(new Vector3(maxX, maxY));
        var localMin = tutorialWidgetParentTransform.InverseTransformPoint(worldMin) - new Vector3(padding.x, padding.w);
        var localMax = tutorialWidgetParentTransform.InverseTransformPoint(worldMax) + new Vector3(padding.z, padding.y);
        tutorialWidget.SetRect(localMin.x, localMin.y, localMax.x - localMin.x, localMax.y - localMin.y);
    }
}

public class TutorialTouchTargetWidget : ITutorialTouchTarget
{
    private UIRect _targetWidget;

    public TutorialTouchTargetWidget(UIRect target)
    {
        _targetWidget = target;
    }

    public void Update(UIWidget tutorialWidget, Transform tutorialWidgetParentTransform, Vector4 padding)
    {
        // In NGUI's corner order, index 0 is bottom-left and index 2 is top-right, so these world
        // points need no screen projection.
        var worldCorners = _targetWidget.worldCorners;
        var localMin = tutorialWidgetParentTransform.InverseTransformPoint(worldCorners[0]) - new Vector3(padding.x, padding.w);
        var localMax = tutorialWidgetParentTransform.InverseTransformPoint(worldCorners[2]) + new Vector3(padding.z, padding.y);
        tutorialWidget.SetRect(localMin.x, localMin.y, localMax.x - localMin.x, localMax.y - localMin.y);
    }
}
