/*
 * Drives a map camera from touch input: one finger pans, two fingers pinch-zoom and pan around
 * their midpoint, and once the fingers lift the last pan and zoom motion carries on and decays.
 * Each frame the touch count sets the control state, then this transform is moved and cam is
 * zoomed along its local z, then camBack's height follows that zoom. Touch points are projected
 * onto a horizontal plane through planetsPoint, and panning keeps the world point under the finger
 * or midpoint fixed. The trackers in Points are rebuilt whenever the state changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MCMapCameraController : MonoBehaviour
{
	public Camera cam;
	public Camera camBack;
	public Transform planetsPoint;

	/// <summary>
	/// Divisor for inertia decay: each frame a velocity loses 1/CamMovementElasticy of itself, so a
	/// value of 4 keeps three quarters.
	/// </summary>
	public float CamMovementElasticy;
	public float CamMaxMoveVelosity;
	public float CamMinMoveVelosity;

	[Header("Min & Max Z-axis values for main objects cam")]
	public float MaxZoom;
	public float MinZoom;

	[Header("Min & Max Y-axis values for background cam")]
	public float MinBackgroundCamZoom;
	public float MaxBackgroundCamZoom;

	/// <summary>
	/// Both are rewritten every frame, so they differ only on the frame a gesture starts, ends or
	/// changes finger count.
	/// </summary>
	private ControlState PrevState;
    private ControlState CurrentState;

	private List<MCAdvancedTouch> Points = new List<MCAdvancedTouch>(); // First entry is always the pivot

	/// <summary>
	/// A null world midpoint means there is no previous hit yet, so the first pan frame moves
	/// nothing.
	/// </summary>
	private Vector3? CurrMidPointScreen;
	private Vector3 PrevMidPointWorldPos;
	private Vector3? CurrMidPointWorldPos;

	private Vector3 CurrCamMoveVelocity = Vector3.zero;
	private Vector3 CurrCamZoomVelocity = Vector3.zero;

	/// <summary>
	/// Equals 1 when cam sits exactly at MinZoom.
	/// </summary>
	public float currentZoomLevel = 1;

    public enum ControlState
    {
        NO_TOUCH,
        DRAGGING,
        PINCHING
    }

	// Use this for initialization
	void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {		
		// The background camera is updated last because it reads the cam z set in
		// UpdateObjectsCamera.
		UpdateControlState();
		UpdateObjectsCamera();
		UpdateBackgroundCamera();
	}

	void UpdateBackgroundCamera()
	{
		currentZoomLevel = cam.transform.localPosition.z / MinZoom;
		camBack.transform.localPosition = new Vector3(camBack.transform.localPosition.x, 
			MinBackgroundCamZoom + ((MaxBackgroundCamZoom - MinBackgroundCamZoom) * (currentZoomLevel)), camBack.transform.localPosition.z);
	}

	void UpdateObjectsCamera()
	{
		// Fresh trackers stop positions from the previous gesture leaking into the first delta of
		// the new one.
		if(PrevState != CurrentState)
		{
			CurrMidPointScreen = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
			CurrMidPointWorldPos = null;

			if(CurrentState == ControlState.PINCHING)
			{
				Points = new List<MCAdvancedTouch>(2); // Only need 2, a pivot and anticipated finger
				Points.Add(new MCAdvancedTouch());
				Points.Add(new MCAdvancedTouch());
			}
			if(CurrentState == ControlState.DRAGGING)
			{
				Points = new List<MCAdvancedTouch>(1); // Only need 1 gesture tracker
				Points.Add(new MCAdvancedTouch());
			}
		}
	
		if(CurrentState != ControlState.NO_TOUCH)
		{
			var PlanetsPlane = new Plane(Vector3.up, planetsPoint.position);

			float enter = 0.0f;

			// The touch count matches Points.Count here because the state was chosen from the same
			// count this frame.
			for(int i = 0, c = Input.touchCount; i < c; i++)
			{
				Touch touch = Input.GetTouch(i);

				Vector3 touchScreenPos = new Vector3(touch.position.x, touch.position.y, 0.0f);
				Vector3 touchWorldPos = Vector3.zero;

				var ray = cam.ScreenPointToRay(touchScreenPos);
				// If the ray misses the plane the world position stays at zero.
				if(PlanetsPlane.Raycast(ray, out enter))
					touchWorldPos = ray.GetPoint(enter);

				// MCAdvancedTouch is a struct, so the list indexer returns a copy; it must be
				// written back into the list after the setters run.
				var mcTouch = Points[i];
				mcTouch.CurrTouchScreen = touchScreenPos;
				mcTouch.CurrTouchWorld = touchWorldPos;
				Points[i] = mcTouch;
			}

			if(CurrentState == ControlState.PINCHING)
			{
				UpdateZoom();
				// Halfway point between the fingers: touches at (100,0) and (300,0) give (200,0).
				CurrMidPointScreen = ((Points[0].CurrTouchScreen - Points[1].CurrTouchScreen) * 0.5f + Points[1].CurrTouchScreen);
				UpdatePosition(PlanetsPlane);
			}
			else if(CurrentState == ControlState.DRAGGING)
			{
				CurrMidPointScreen = Points[0].CurrTouchScreen;
				UpdatePosition(PlanetsPlane);
			}
		}
		else
		{
			// Update the position according to the move velocity
			transform.position += CurrCamMoveVelocity;
			// With velocity 8 and elasticity 4 this gives 6, then 4.5, and so on.
			var newCamMoveVel = CurrCamMoveVelocity - (CurrCamMoveVelocity / CamMovementElasticy);
			
			if(Mathf.Abs(newCamMoveVel.magnitude) > 0.0f)
				CurrCamMoveVelocity = newCamMoveVel;
			else
				CurrCamMoveVelocity = Vector3.zero;

			// Update the zoom according to the current zoom velocity
			Vector3 newCamPosition = cam.transform.localPosition + CurrCamZoomVelocity;
			// Zoom inertia only continues while the next z stays strictly inside the zoom range;
			// otherwise it stops dead.
			if(newCamPosition.z < MaxZoom && newCamPosition.z > MinZoom)
			{
				cam.transform.localPosition = newCamPosition;
				var newCamZoomVelocity = CurrCamZoomVelocity - (CurrCamZoomVelocity / CamMovementElasticy);

				if(Mathf.Abs(newCamMoveVel.magnitude) > 0.0f)
					CurrCamZoomVelocity = newCamZoomVelocity;
				else
					CurrCamZoomVelocity = Vector3.zero;
			}
			else
			{
				CurrCamZoomVelocity = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Divides cam z by the ratio of the current to the previous finger distance: spreading from
	/// 100 to 200 pixels gives 2, taking z from 40 to 20. On a pinch's first frame the previous
	/// positions equal the current ones, so the ratio is 1.
	/// </summary>
	void UpdateZoom()
	{
		//Convert two position deltas to zoom
		float zoomScale = (Points[0].CurrTouchScreen - Points[1].CurrTouchScreen).magnitude / (Points[0].PrevTouchScreen - Points[1].PrevTouchScreen).magnitude;
		
		Vector3 CamPos = cam.transform.localPosition;
		if(zoomScale > 0.0f)
		{
			var NewCamPos = new Vector3(CamPos.x, CamPos.y, CamPos.z / zoomScale);
			// A step that would leave the range is dropped, leaving both position and velocity
			// unchanged.
			if(NewCamPos.z < MaxZoom && NewCamPos.z > MinZoom)
			{
				// Kept so the zoom keeps going after the fingers lift.
				CurrCamZoomVelocity = NewCamPos - cam.transform.localPosition;
				cam.transform.localPosition = NewCamPos;
			}
		}
	}

	/// <summary>
	/// Shifts this transform by the previous midpoint hit minus the current one, so the world point
	/// under the midpoint stays put: if that point moved from (0,0,0) to (2,0,0) the transform
	/// moves by (-2,0,0).
	/// </summary>
	void UpdatePosition(Plane planetsPlane)
	{
		float enter = 0.0f;
		var ray = cam.ScreenPointToRay(CurrMidPointScreen.Value);
		if(planetsPlane.Raycast(ray, out enter))
		{
			PrevMidPointWorldPos = CurrMidPointWorldPos != null ? CurrMidPointWorldPos.Value : ray.GetPoint(enter);
			CurrMidPointWorldPos = ray.GetPoint(enter);
		}

		// Update camera using the MidPoint as the 'pivot'
		// Essentially we identify the distance from the camera to intersection of the ray and twist the camera
		var MidPointOffsetToCam = transform.position - CurrMidPointWorldPos.Value;
		//// we then calculate the position to rotate around
		var PivotRotationPoint = PrevMidPointWorldPos + MidPointOffsetToCam;
		//// then take the new cameras position to find the deviation from the previous position
		var NewCamPos = PivotRotationPoint;
		CurrCamMoveVelocity = NewCamPos - transform.position; // Velocity
		transform.position = NewCamPos;

		// Recast after moving so the stored hit is the point under the midpoint in the moved view,
		// which becomes next frame's previous.
		ray = cam.ScreenPointToRay(CurrMidPointScreen.Value);
		if(planetsPlane.Raycast(ray, out enter))
			CurrMidPointWorldPos = ray.GetPoint(enter);
	}
	
	void UpdateControlState()
	{
		// Three or more touches count as no touch, so the inertia branch runs.
		if(Input.touchCount == 0 || Input.touchCount > 2)
		{
			PrevState = CurrentState;
            CurrentState = ControlState.NO_TOUCH;
		}
		else if(Input.touchCount == 1)
		{
			PrevState = CurrentState;
			CurrentState = ControlState.DRAGGING;
		}
		else if(Input.touchCount == 2)
		{
			PrevState = CurrentState;
			CurrentState = ControlState.PINCHING;
		}
	}
} // MCMapCameraController
