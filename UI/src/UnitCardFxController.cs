/*
 * Drives a rendered ship through Normal, Stats and Locked looks. It does this by swapping renderer
 * materials, playing or stopping Animation components, showing or hiding effects and dust, tinting
 * the drawn texture, and tweening the render camera's field of view and distance. The constructor
 * clones the locked material, spawns dust, saves the ship's current material and enters the
 * params' start state as an initial entry. StartUnlockAnimation dissolves the locked material over
 * time and ends in Normal. The owner calls Refresh each frame for bloom and calls Dispose when
 * done.
 */
using Core;
using Core.Utilities.GameObject;
using DG.Tweening;
using QUATELOR.Common;
using UI.NWidgets.ShipRenderedCard;
using UnityEngine;

public class UnitCardFxController
{
	private UIRenderTexture _shipTexture;

	private Material _normalMaterial;
	private Tweener _unlockTweener;
	private Tweener _camDistanceTweener;
	private Tweener _camFovTweener;
	private ShipCardParams _params;
	private BloomController _bloom;
	private Material _lockedMaterial;
	private UITexture _drawTexture;
	private ShipViewState _currentState;
	private float _unlockProgress;
	private Transform _dustParticles;

	/// <summary>
	/// If mesh extents are below 10 on every axis, they are divided by this vector before reaching
	/// the locked shader.
	/// </summary>
	private readonly Vector3 _smallUnitScale = new Vector3(10.0f, 10.0f, 10.0f);
	private readonly Vector3 _dustPosition = new Vector3(-70f, 0f, 0f);
	private readonly float _dustRotation = 90f;
	private readonly float _startEdgeWidth = 0.05f;
	private readonly float _endEdgeWidth = 0.01f;
	/// <summary>
	/// Multiplies the camera offset when zooming out. Zooming in uses the plain offset.
	/// </summary>
	private readonly float _zoomOutRelativeScale = 4f;

	public UnitCardFxController(
		UIRenderTexture shipTexture,
		ShipCardParams cardParams,
		UITexture drawTexture,
		bool showInstant)
	{
		_shipTexture = shipTexture;
		_params = cardParams;
		_lockedMaterial = new Material(_params.LockedMaterial);
		_drawTexture = drawTexture;

		CreateDust();
		SaveNormalMaterial();
		SetState(_params.StartState, true, showInstant);
	}

	public void SetState(ShipViewState state, bool initial, bool showInstant)
	{
		// While the unlock dissolve plays, a request for Normal is dropped because the tween's
		// completion enters Normal itself. Any other state first ends the tween with Kill(true).
		bool isLockedAnimationNow = _currentState == ShipViewState.Locked && _unlockTweener != null && _unlockTweener.IsPlaying();
		if (isLockedAnimationNow)
		{
			if (state == ShipViewState.Normal)
			{
				return;
			}

			_unlockTweener.Kill(true);
			_unlockTweener = null;
		}

		SetViewState(state, initial, showInstant);
	}

	public void StartUnlockAnimation()
	{
		if (_shipTexture == null || _params == null)
		{
			return;
		}

		// Both materials sit on the renderer during the dissolve, and the field of view tweens to
		// NormalFov alongside it.
		Material[] materials = new[] { _normalMaterial, _lockedMaterial };
		Renderer targetRenderer = _shipTexture.targetObject.GetComponentInChildren<Renderer>();
		targetRenderer.materials = materials;

		_unlockProgress = 0f;
		_unlockTweener = DOTween.To(() => _unlockProgress, UnlockTweenHandler, 1.0f, _params.UnlockTime)
			.SetEase(_params.UnlockEase)
			.OnComplete(ActivateAnimationCompleteHandler)
			.SetAutoKill(true);

		TweenCamera(_params.NormalFov);
	}

	public void StartHideAnimation(bool isBigger)
	{
		// Example: with RelativeUnitDistance 2, isBigger moves the camera 2 units forward;
		// otherwise it moves 8 units back.
		float distanceDiff = isBigger ? _params.RelativeUnitDistance : -_params.RelativeUnitDistance * _zoomOutRelativeScale;
		TweenCameraDistance(0f, distanceDiff);
	}

	public void Refresh()
	{
		if (_bloom != null)
		{
			_bloom.Refresh();
		}
	}

	public void Dispose()
	{
		if (_unlockTweener != null)
		{
			_unlockTweener.Kill(false);
			_unlockTweener = null;
		}

		if (_camDistanceTweener != null)
		{
			_camDistanceTweener.Kill(false);
			_camDistanceTweener = null;
		}

		if (_camFovTweener != null)
		{
			_camFovTweener.Kill(false);
			_camFovTweener = null;
		}

		// Tweens are killed without completing them.
		_shipTexture = null;
		_dustParticles = null;
	}

	private void UnlockTweenHandler(float progress)
	{
		if (_shipTexture == null || _params == null)
		{
			return;
		}

		_unlockProgress = progress;
		_lockedMaterial.SetFloat("_Cutoff", _unlockProgress);

		BloomController bloom = _shipTexture.targetCamera.GetComponent<BloomController>();
		// Example: at progress 0, bloom is 1.5 and edge width 0.05. At 0.5 they are 0.75 and 0.03.
		// At 1, bloom is 0 and the edge is 0.01.
		bloom.Intensity = 1.5f * (1f - _unlockProgress);

		_lockedMaterial.SetFloat("_EdgeWidth", Mathf.Lerp(_startEdgeWidth, _endEdgeWidth, _unlockProgress));
	}

	private void TweenCamera(float targetFov)
	{
		// Kill(false) stops the old tween where it is, so the new one starts from the current
		// field of view.
		if (_camFovTweener != null)
		{
			_camFovTweener.Kill(false);
		}

		_camFovTweener = DOTween.To(
				() => _shipTexture.targetCamera.GetComponent<Camera>().fieldOfView,
				(fov) =>
					{
						_shipTexture.targetCamera.GetComponent<Camera>().fieldOfView = fov;
					},
				targetFov,
				_params.SwitchTime)
			.SetAutoKill(true)
			.SetEase(_params.SwitchShipEase);
	}

	private void TweenCameraDistance(float startDistance, float endDistance)
	{
		if (_camDistanceTweener != null)
		{
			// Kill(true) first moves the camera to the old tween's end, so both offsets are
			// measured from there. The camera then jumps to the start offset and tweens to the end
			// offset.
			_camDistanceTweener.Kill(true);
		}

		Vector3 startPosition = _shipTexture.targetCamera.transform.localPosition + Vector3.forward * startDistance;
		Vector3 endPosition = _shipTexture.targetCamera.transform.localPosition + Vector3.forward * endDistance;
		_shipTexture.targetCamera.localPosition = startPosition;

		_camDistanceTweener = DOTween.To(
				() => _shipTexture.targetCamera.transform.localPosition,
				pos => _shipTexture.targetCamera.transform.localPosition = pos,
				endPosition,
				_params.SwitchTime)
			.SetAutoKill(true)
			.SetEase(_params.SwitchShipEase);
	}

	private void ToggleAnimations(GameObject target, bool enable)
	{
		Animation[] animations = target.GetComponentsInChildren<Animation>();
		foreach (Animation animation in animations)
		{
			if (enable)
			{
				animation.Play();
			}
			else
			{
				animation.Stop();
			}
		}
	}

	private void ActivateAnimationCompleteHandler()
	{
		// Runs when the dissolve finishes and switches to the Normal look without a camera fly-in.
		_currentState = ShipViewState.Normal;
		EnterNormalState(false, true);
	}

	private void SaveNormalMaterial()
	{
		if (_shipTexture == null)
		{
			return;
		}

		Renderer renderer = _shipTexture.targetObject.GetComponentInChildren<Renderer>();
		if (renderer == null)
		{
			return;
		}

		_normalMaterial = renderer.material;
	}

	private void ApplyUnitScale()
	{
		Vector3 unitScale = Vector3.one;

		Mesh unitMesh = GetUnitMesh();
		if (unitMesh != null)
		{
			Vector3 unitMeshExtents = unitMesh.bounds.extents;
			// Example: extents (2, 5, 4) give a scale of (0.2, 0.5, 0.4). Extents (12, 5, 4) keep
			// (1, 1, 1), as does a ship with no mesh.
			if (unitMeshExtents.x < _smallUnitScale.x && unitMeshExtents.y < _smallUnitScale.y && unitMeshExtents.z < _smallUnitScale.z)
			{
				unitScale = new Vector3(unitMeshExtents.x / _smallUnitScale.x, unitMeshExtents.y / _smallUnitScale.y, unitMeshExtents.z / _smallUnitScale.z);
			}
		}

		_lockedMaterial.SetVector("_UnitScale", unitScale);
	}

	private Mesh GetUnitMesh()
	{
		Mesh mesh = null;

		// A MeshFilter takes priority and a SkinnedMeshRenderer's mesh is the fallback. Null means
		// neither was found.
		MeshFilter meshFilter = _shipTexture.targetObject.GetComponentInChildren<MeshFilter>();
		if (meshFilter == null)
		{
			SkinnedMeshRenderer skinnedMeshFilter = _shipTexture.targetObject.GetComponentInChildren<SkinnedMeshRenderer>();
			if (skinnedMeshFilter != null)
			{
				mesh = skinnedMeshFilter.sharedMesh;
			}
		}
		else
		{
			mesh = meshFilter.sharedMesh;
		}

		return mesh;
	}

	private void CreateDust()
	{
		if (!_params.ShowDust)
		{
			return;
		}

		if (_dustParticles != null)
		{
			Object.Destroy(_dustParticles.gameObject);
		}

		// Dust is placed beside the ship under the same parent, 70 units along negative x and
		// turned 90 degrees about y.
		_dustParticles = GameObjectUtilities.Instantiate(_params.DustParticles, _shipTexture.targetObject.position, _shipTexture.targetObject.rotation);
		_dustParticles.parent = _shipTexture.targetObject.parent;
		_dustParticles.localPosition = _dustPosition;
		_dustParticles.localRotation = Quaternion.Euler(0, _dustRotation, 0);
		_dustParticles.localScale = Vector3.one;
	}

	private void ToggleDust(bool visible)
	{
		if (_dustParticles == null)
		{
			return;
		}

		_dustParticles.gameObject.SetActive(visible);
	}

	private void AnimateCameraStateEnter(bool initial, bool showInstant)
	{
		// Only the first entry without showInstant runs the fly-in. The camera is put at the same
		// offset StartHideAnimation uses and then tweens back to its rest position.
		if (initial && !showInstant)
		{
			float distanceDiff = _params.IsLarger ? _params.RelativeUnitDistance : -_params.RelativeUnitDistance * _zoomOutRelativeScale;
			TweenCameraDistance(distanceDiff, 0f);
		}
	}

	private void SetViewState(ShipViewState state, bool initial, bool showInstant)
	{
		// Repeating the current state does nothing unless it is the initial entry.
		if (state == _currentState && !initial)
		{
			return;
		}

		_currentState = state;

		switch (_currentState)
		{
			case ShipViewState.Normal:
				EnterNormalState(initial, showInstant);
				break;
			case ShipViewState.Stats:
				EnterStatsState(initial, showInstant);
				break;
			case ShipViewState.Locked:
				EnterLockedState(initial, showInstant);
				break;
		}
	}

	private void EnterNormalState(bool initial, bool showInstant)
	{
		EnterBaseNormalState(initial, showInstant);

		ToggleAnimations(_shipTexture.targetObject.gameObject, true);
		ToggleAnimations(_shipTexture.targetEffects.gameObject, true);
		TweenCamera(_params.NormalFov);
		AnimateCameraStateEnter(initial, showInstant);
		ToggleDust(true);

		_drawTexture.color = Color.white;
		_shipTexture.targetEffects.gameObject.SetActive(true);
		_shipTexture.SetTargetColor(Color.white);
	}

	private void EnterStatsState(bool initial, bool showInstant)
	{
		EnterBaseNormalState(initial, showInstant);

		ToggleAnimations(_shipTexture.targetObject.gameObject, false);
		ToggleAnimations(_shipTexture.targetEffects.gameObject, false);
		TweenCamera(_params.StatsFov);

		ToggleDust(false);

		// Stats pauses animations, hides effects and dust, and tints both the ship and the drawn
		// texture with TextureColor.
		_drawTexture.color = _params.TextureColor;
		_shipTexture.targetEffects.gameObject.SetActive(false);
		_shipTexture.SetTargetColor(_params.TextureColor);
	}

	private void EnterBaseNormalState(bool initial, bool showInstant)
	{
		// Any bloom started for Locked is stopped, and the saved material is restored as the only
		// one.
		BloomController bloom = _shipTexture.targetCamera.GetComponent<BloomController>();
		if (bloom != null)
		{
			bloom.Stop();
		}

		AnimateCameraStateEnter(initial, showInstant);

		Renderer targetRenderer = _shipTexture.targetObject.GetComponentInChildren<Renderer>();
		targetRenderer.materials = new[] { _normalMaterial };
	}

	private void EnterLockedState(bool initial, bool showInstant)
	{
		EnterBaseLockedState(initial, showInstant);
		TweenCamera(_params.LockedFov);
	}

	private void EnterBaseLockedState(bool initial, bool showInstant)
	{
		ApplyUnitScale();
		// Resolution is the render texture height capped at 340. Cutoff 0 shows the locked
		// material with no dissolve.
		_lockedMaterial.SetFloat("_Resolution", Mathf.Min(_shipTexture.GetRenderTexHeight(), 340f));
		_lockedMaterial.SetFloat("_Cutoff", 0f);

		Transform renderTextureCamera = _shipTexture.targetCamera;
		_bloom = renderTextureCamera.GetComponent<BloomController>();
		// A missing BloomController is added and kept in _bloom so Refresh can drive it.
		if (_bloom == null)
		{
			_bloom = renderTextureCamera.gameObject.AddComponent<BloomController>();
		}

		_bloom.Play(_params.BloomShader);

		Renderer targetRenderer = _shipTexture.targetObject.GetComponentInChildren<Renderer>();
		targetRenderer.materials = new[] { _lockedMaterial };

		_shipTexture.targetEffects.gameObject.SetActive(false);
		_shipTexture.SetTargetColor(Color.white);

		ToggleAnimations(_shipTexture.targetObject.gameObject, false);
		ToggleAnimations(_shipTexture.targetEffects.gameObject, false);

		_drawTexture.color = Color.white;
		ToggleDust(false);

		AnimateCameraStateEnter(initial, showInstant);
	}
}
