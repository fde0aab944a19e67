using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it follow the specified object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Follow Target")]
public class UIFollowTarget : MonoBehaviour
{
	/// <summary>
	/// Target that should be followed.
	/// </summary>

	public Transform Target;

	/// <summary>
	/// When true, TargetPosition is followed and Target may be null.
	/// </summary>
	public bool UseTargetPositionOnly;

	public Vector3 TargetPosition;


	/// <summary>
	/// Camera used to draw the object we are following.
	/// </summary>

	public Camera GameCamera;

	/// <summary>
	/// Camera used to draw this object.
	/// </summary>

	public Camera UICamera;
	
	public bool ForcedVisibility;

	public bool FadeActive;

	public float XOffset;

	public float YOffset;

	/// <summary>
	/// Safe factor bounds of the target. 1 - the target is clamped to the edges of the screen, but this will still make part of a whole model invisible.
	/// </summary>
	[Range(0, 10)]
	public float SafeFactor = 1f;

	/// <summary>
	/// The x factor offset. This value tells the component how the screen position needs to continue to follow the target when the target is in the camera.
	/// Values around 1 are safe, since they make the ui element to follow the target rigorously.
	/// </summary>
	public float XFactorOffset = 1f;

	/// <summary>
	/// The y factor offset. This value tells the component how the screen position needs to continue to follow the target when the target is in the camera.
	/// Values around 1 are safe, since they make the ui element to follow the target rigorously.
	/// </summary>
	public float YFactorOffset = 1f;

	/// <summary>
	/// The fade start distance. Tells the ui element how much it should fade when FadeActive is true
	/// </summary>
	[Range(0f, 1f)]
	public float FadeStartDistance = 0.5f;

	[Range(0f, 1f)]
	public float FadeFinalDistance = 0.8f;

	private Bounds _bounds;

	private Transform _currentTransform;

	private UIWidget _widget;

	protected void Awake()
	{
		_currentTransform = transform;
		_widget = GetComponent<UIWidget>();
	}

	protected void Start()
	{
		// Either a Target or UseTargetPositionOnly is required. Otherwise the component disables
		// itself.
		if (Target != null || UseTargetPositionOnly)
		{
			// With UseTargetPositionOnly, GameCamera is not looked up and must be assigned.
			// Without it the label goes to zero.
			if (UseTargetPositionOnly == false && GameCamera == null && Target != null)
			{
				GameCamera = NGUITools.FindCameraForLayer(Target.gameObject.layer);
			}

			if (UICamera == null)
			{
				UICamera = NGUITools.FindCameraForLayer(gameObject.layer);
			}

			// Bounds are measured once, so later widget size changes are not seen.
			_bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform);
		}
		else
		{
			Debug.LogError("Expected to have 'target' set to a valid transform", this);
			enabled = false;
		}
	}

	/// <summary>
	/// Lets callers reposition immediately, for example right after changing the target.
	/// </summary>
	public void ForceUpdate()
	{
		Update();
	}

	private void Update()
	{
		if (!UseTargetPositionOnly && Target == null) return;

		var pos = GetCorrectPosition();

		// A label judged out of bounds keeps its last position and alpha.
		if (!ForcedVisibility && !CheckIfNotOutOfBounds(pos)) return;

		if (FadeActive)
		{
			Fade();
		}

		transform.localPosition = TweakPosition(pos);
	}

	private Vector3 GetCorrectPosition()
	{
		if (GameCamera == null)
		{
			return Vector3.zero;
		}

		// The target is mapped to the game camera viewport, then to UI world space. Local position
		// is read back in the parent's space and later overwritten by the tweaked value.
		var pos = GameCamera.WorldToViewportPoint (UseTargetPositionOnly ? TargetPosition : Target.position);
		transform.position = UICamera.ViewportToWorldPoint(pos);

		pos = _currentTransform.localPosition;
		// Dropping z keeps the label on the UI plane.
		pos.z = 0;

		return pos;
	}

	private bool CheckIfNotOutOfBounds(Vector3 pos)
	{
		var outOfBounds = (pos.x + _bounds.size.x * SafeFactor < 0.0f) &&
						  (pos.x - _bounds.size.x * SafeFactor > Screen.width) &&
						  (pos.y + _bounds.size.y * SafeFactor < 0.0f) &&
						  (pos.y - _bounds.size.y * SafeFactor > Screen.height);

		return !outOfBounds;
	}

	private void Fade()
	{
		float alpha = 1;

		// The target's height as a fraction of the screen: 0 is the bottom, 1 is the top.
		var target = UICamera.ViewportToScreenPoint(GameCamera.WorldToViewportPoint(UseTargetPositionOnly ? TargetPosition : Target.position));
		var elemPos = target.y;
		var percent = elemPos / Screen.height;

		// These clamps rewrite the inspector values themselves.
		if (FadeStartDistance < 0.0f)
		{
			FadeStartDistance = 0.0f;
		}

		if (FadeFinalDistance < FadeStartDistance)
		{
			FadeFinalDistance = FadeStartDistance;
		}

		// With start 0.5 and final 0.8, a target at 0.65 gets alpha 1 - 0.15/0.3 = 0.5, and 0.8 or
		// above gets 0. Equal distances never divide by zero, because the first branch catches
		// them.
		var fullFade = FadeFinalDistance - FadeStartDistance;
		var fadeBeginning = percent - FadeStartDistance;
		var fadeEnd = percent - FadeFinalDistance;

		if (fadeEnd >= 0.0f)
		{
			alpha = 0.0f;
		}
		else if (fadeBeginning > 0)
		{
			alpha = 1 - (fadeBeginning / fullFade);
		}
		else
		{
			alpha = 1.0f;
		}

		_widget.alpha = alpha;
	}

	private Vector3 TweakPosition(Vector3 pos)
	{
		// The label position is scaled, then offset: x 100, factor 1 and offset 20 give 120.
		return new Vector3(pos.x * XFactorOffset + XOffset, pos.y * YFactorOffset + YOffset, 0);
	}
}
