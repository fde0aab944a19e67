/*
 * Flies a 3D icon from one point to another, drawing a textured line along its path, and reports
 * back through a callback when it arrives. Play jitters the start, sets up the timers and caches
 * per-renderer materials. Each Update first lets the icon rise for a short random time. It then
 * builds a cubic Bezier path once, from wherever the rise ended, and moves the icon along it using
 * a speed curve. Rotation, scale and highlight are timed over the whole run, while the line's
 * texture and fade follow the path progress.
 */
using System;
using QUATELOR.Common.Pools;
using UnityEngine;

public class TrailElementEventPoint : MonoBehaviour, IWidgetPoolable
{
	[SerializeField] private AnimationCurve _speedCurve;
	[SerializeField] private LineRenderer _lineTrail;
	[SerializeField] private MeshRenderer _highlightMeshRenderer;
	
	[SerializeField] private AnimationCurve _iconRotation;
	[SerializeField] private AnimationCurve _iconScale;
	[SerializeField] private AnimationCurve _highlightScale;
	[SerializeField] private AnimationCurve _highlightIntensity;
	
	[SerializeField] private AnimationCurve _Icon3DOpacity;
	[SerializeField] private AnimationCurve _TrailOpacity;
	[SerializeField] private AnimationCurve _ScaleCurve;
	
	[SerializeField] private Transform Icon3D;
	[SerializeField] private int _lineSegments;
	
	[SerializeField] private float _baseDuration = 2f;
	[SerializeField] private float _curveStrength = 1.5f;
	[SerializeField] private float _textureScale = 15f;
	[SerializeField] private float _minScale = 2f;
	[SerializeField] private float _textureOffset = .8f;

	private float _curveTravelTime;
	private float _duration;
	private float _animTime;
	private float _upDuration = .5f;


	private Transform _to;
	private Vector3 _start;
	private Vector3 _startCurve;
	private Vector3 _end;
	private Action<TrailElementEventPoint> _action;
	private float _way;

	private Vector3 _mPoint;
	private float _t;
	private float _delta;
	private bool isFreeFly;
	private Vector3 _endMid;
	private Vector3 _startMid;

	private readonly float _errorHeight = 2f;
	private float _currentUpTime;
	private Material _hightlightMaterial;
	private Transform _highlightTransform;
	private Color _higlightColor;
	private Vector3 _hightlightStartScale;
	private float _curveTravelTimeNormalized;
	private Material _lineRendererMaterial;
	private Material _Icon3DMaterial;
	private Material _Icon3DMaterial2;
	private MeshRenderer _Icon3DMR;
	private int _matIndex;
	private int _matIndex2;
	private bool _wayBuilt;

	/// <summary>
	/// Reads both positions once, so the flight does not follow a target that moves later.
	/// </summary>
	public void Play(Transform from, Transform to, Action<TrailElementEventPoint> action = null)
	{
		Play(from.position, to.position, action);
	}
	/// <summary>
	/// Resets all flight state so a pooled instance can be replayed. The GameObject is activated
	/// last, after every field Update reads has been set.
	/// </summary>
	public void Play(Vector3 from, Vector3 to, Action<TrailElementEventPoint> action = null)
	{
		_wayBuilt = false;
		isFreeFly = false;
		_matIndex = Shader.PropertyToID("_DiffTex");
		_matIndex2 = Shader.PropertyToID("_NormalTex");
		transform.position = from;
		// Moves the start up to 0.15 units in x and y so that several icons launched together do
		// not overlap.
		_start = from + new Vector3(UnityEngine.Random.Range(-.15f, .15f), UnityEngine.Random.Range(-.15f, .15f), 0f);
		// The rise lasts between 0.5 and 0.65 seconds. The whole run lasts that long plus
		// _baseDuration, for example 0.6 + 2 = 2.6 seconds.
		_currentUpTime = _upDuration + UnityEngine.Random.Range(0f, .15f);
		_startCurve = new Vector3(_start.x, _start.y + _currentUpTime, _start.z);
		Icon3D.position = _start;
		_end = to;
		_action = action;
		_duration = _currentUpTime + _baseDuration;
		_curveTravelTime = 0f;
		_animTime = 0f;
		// Renderer.material returns a per-renderer instance, so the colour, texture and fade
		// changes below affect only this icon.
		_hightlightMaterial = _highlightMeshRenderer.material;
		_higlightColor = _hightlightMaterial.GetColor("_Color");
		_highlightTransform = _highlightMeshRenderer.transform;
		_hightlightStartScale = _highlightTransform.localScale;
		_lineRendererMaterial = _lineTrail.material;
		_Icon3DMR = Icon3D.GetComponent<MeshRenderer>();
		_Icon3DMaterial = Icon3D.GetComponent<MeshRenderer>().materials[0];
		_Icon3DMaterial2 = Icon3D.GetComponent<MeshRenderer>().materials[1];
		gameObject.SetActive(true);
	}

	public void Initialize()
	{
	}
	
	/// <summary>
	/// Returning the object to the pool destroys it instead of keeping it for reuse.
	/// </summary>
	public void Deinitialize()
	{
		Destroy(gameObject);
	}

	public void Deactivate()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Cubic Bezier in Bernstein form. At t=0 it returns p0 and at t=1 it returns p3.
	/// </summary>
	private Vector3 CubicBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
	{
		float u = 1 - t;
		float tt = t * t;
		float uu = u * u;
		float uuu = uu * u;
		float ttt = tt * t;
		Vector3 p = uuu * p0;
		p += 3 * uu * t * p1;
		p += 3 * u * tt * p2;
		p += ttt * p3;
		return p;
	}

	private void Update()
	{
		if (Icon3D == null)
		{
			return;
		}

		
		
		// Rising speed equals the remaining rise time, so it slows down linearly. A 0.6-second
		// rise lifts the icon by about 0.6²/2 = 0.18 units.
		if (!isFreeFly)
		{
			_currentUpTime -= Time.deltaTime;
			if (_currentUpTime > 0f)
			{
				Icon3D.position += Vector3.up * _currentUpTime * Time.deltaTime;
			}
			else
			{
				isFreeFly = true;
			}
		}
		
		_animTime += Time.deltaTime;
		// Normalised over the rise plus the flight. At 1.3 seconds of a 2.6-second run it is 0.5.
		float nonCurvedNormalized = _animTime / _duration;
		if (isFreeFly)
		{
			if (!_wayBuilt)
			{
				// Builds the path from the icon's actual position after the rise, replacing the
				// _startCurve set in Play.
				BuildWay(_startCurve = Icon3D.position, _end);
			}

			_curveTravelTime += Time.deltaTime;
			// Normalised over _baseDuration only, so the rise time is excluded.
			_curveTravelTimeNormalized = _curveTravelTime / _baseDuration;
			var curve = _speedCurve.Evaluate(_curveTravelTimeNormalized);
			var x = Mathf.Abs(0.5f - Mathf.Abs(curve - 0.5f)) * 2;
			Icon3D.transform.position = CubicBezierPoint(curve, _startCurve, _startMid, _endMid, _end);
			var _tex = _textureScale * _ScaleCurve.Evaluate(curve);
			_lineRendererMaterial.SetTextureScale(_matIndex, new Vector2(_tex, 1f));
			_lineRendererMaterial.SetTextureScale(_matIndex2, new Vector2(_tex, 1f));
			
			// Scrolls the texture as the icon advances. With curve 0.5 and _tex 15 the offset is
			// -(7.5 - 0.8) = -6.7.
			var offset = new Vector2(-( curve * _tex - _textureOffset), 0f);
			
			_lineRendererMaterial.SetTextureOffset(_matIndex, offset);
			_lineRendererMaterial.SetTextureOffset(_matIndex2, offset);
			
			// The trail opacity curve is inverted to give the shader's fade value.
			_lineRendererMaterial.SetFloat("_Fade", 1f - _TrailOpacity.Evaluate(curve));
			var opIcon = _Icon3DOpacity.Evaluate(curve);
			// Below an opacity of 0.05 the renderer is switched off instead of being drawn almost
			// invisible.
			if (opIcon > 0.05f)
			{
				_Icon3DMR.enabled = true;
				_Icon3DMaterial.SetFloat("_Fade", _Icon3DOpacity.Evaluate(curve));
				_Icon3DMaterial2.SetFloat("_Fade", _Icon3DOpacity.Evaluate(curve));
			}
			else
			{
				_Icon3DMR.enabled = false;
			}



			// Uses a threshold instead of 1 in case of float rounding, and snaps the icon exactly
			// onto the target.
			if (curve >= 0.9999f)
			{
				Icon3D.transform.position = _end;
				EndAnimation();
			}
		}
		
		Icon3D.rotation = Quaternion.Euler(0f, 360f * _iconRotation.Evaluate(nonCurvedNormalized), 0f);
		Icon3D.localScale = Vector3.one * _iconScale.Evaluate(nonCurvedNormalized);

		_hightlightMaterial.SetColor("_Color",
			new Color(_higlightColor.r, _higlightColor.g, _higlightColor.b,
				_highlightIntensity.Evaluate(nonCurvedNormalized)));
		_highlightTransform.localScale = _hightlightStartScale * _highlightScale.Evaluate(nonCurvedNormalized);
	}

	private void BuildWay(Vector3 start, Vector3 end)
	{
		_startMid = start;
		// Both control points are pushed along -x by the distance times _curveStrength. From
		// (0,0,0) to (4,3,0) with strength 1.5, they become (-7.5,0,0) and (-3.5,3,0).
		_startMid += new Vector3(-(start - end).magnitude * _curveStrength, 0f, 0f);
		_endMid = end + new Vector3(-(start - end).magnitude * _curveStrength, 0f, 0f);
		// Samples _lineSegments + 1 evenly spaced points so that both ends lie exactly on start
		// and end.
		_lineTrail.positionCount = _lineSegments + 1;
		for (int i = 0; i <= _lineSegments; i++)
		{
			float ratio = (float)i / _lineSegments;
			var point = CubicBezierPoint(ratio, start, _startMid, _endMid, end);
			_lineTrail.SetPosition(i, point);
		}
		_wayBuilt = true;
	}

	private void EndAnimation()
	{
		// Rebuilding the path between two zero points collapses the line onto the origin before
		// the callback runs.
		BuildWay(Vector3.zero,Vector3.zero);
		if (_action != null)
		{
			_action(this);
		}
	}
}
