/*
 * Resizes the UIWidget on this GameObject to match the size reported by a source follow component,
 * plus a fixed offset. The handler is attached to the source's OnSizeChanged in OnEnable and
 * removed in OnDisable. The target widget is looked up once and cached.
 */
using QUATELOR;
using QUATELOR.Widgets;
using UnityEngine;

public class SizeFollowReceiverWidgetComponent : MonoBehaviour
{
    [SerializeField] private SizePositionAnimatedFollowWidgetComponent _source;
    [SerializeField] private bool _followSize = true;
    [SerializeField] private Vector2 _followSizeOffset;
    private UIWidget _widgetTarget;

    protected void OnEnable()
    {
        Init();
        Subscribe();
    }

    private void Init()
    {
        if (_widgetTarget == null)
        {
            _widgetTarget = GetComponent<UIWidget>();
        }
    }

    private void Subscribe()
    {
        // Without a UIWidget or an assigned source, nothing subscribes until the next enable.
        if (_widgetTarget == null || _source == null)
        {
            return;
        }

        // Removing first keeps a repeated enable from adding the handler twice.
        _source.OnSizeChanged.Del(OnUIWidgetChangeHandler);
        _source.OnSizeChanged.Subscribe(OnUIWidgetChangeHandler);
    }

    private void OnUIWidgetChangeHandler(int newWidth, int newHeight)
    {
        if (_source == null || _widgetTarget == null)
        {
            return;
        }

        // When off, size events still arrive but are ignored.
        if (_followSize)
        {
            // A 200x100 source with offset (10,-4) gives 210x96.
            var size = new Vector2(newWidth, newHeight) + _followSizeOffset;
            _widgetTarget.SetDimensions(Mathf.RoundToInt(size.x), Mathf.RoundToInt(size.y));
        }
    }

    protected void OnDisable()
    {
        Unsubscribe();
    }

    private void Unsubscribe()
    {
        if (_source == null)
        {
            return;
        }

        _source.OnSizeChanged.Del(OnUIWidgetChangeHandler);
    }
}
