/*
 * Redirects the main camera and any secondary cameras into an off-screen texture sized from the
 * screen. Before the camera on this object renders, it copies that texture to the screen and makes
 * blurred copies for UI. Initialize allocates every texture and wires them to the cameras and the
 * blur atlas, and Deinitialize destroys them; OnEnable, OnDisable and Activate keep the two
 * alternating. Each frame the scene may be downsampled and blurred for registered receivers. A
 * snapshot request also renders the UI over the scene, blurs the result at quarter size and stops
 * the main camera drawing until the last holder releases it.
 */
using System;
using System.Collections.Generic;
using Game;
using Game.Common.Modes;
using JetBrains.Annotations;
using SA.Shared.Logic.Utilities;
using UnityEngine;

[RequireComponent(typeof (Camera))]
public partial class CameraRenderBehavior : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently woken instance is the one other code reaches.
    /// </summary>
    public static CameraRenderBehavior Instance;
    public Camera MainCamera;
    /// <summary>
    /// Cameras registered through ActivateSecondary; each one draws into the same shared scene
    /// texture as MainCamera whenever that texture exists.
    /// </summary>
    public List<Camera> SecondaryCameras = new List<Camera>(4);
    /// <summary>
    /// In the code shown only the count matters: with no receivers UpdateRealtimeBlur skips the
    /// blur. Initialize clears this list, so receivers must register again after every activation.
    /// </summary>
    public List<CameraRenderBlurReceiver> BlurReceivers = new List<CameraRenderBlurReceiver>();
    /// <summary>
    /// Seconds accumulated since the last blur pass. BlurDefault and BlurGaussian share it, so a
    /// refresh by either resets the other's throttle.
    /// </summary>
    private float _blurRenderTimeSinceLastRefresh;
	public bool IsBlurGaussian;
	
    /// <summary>
    /// Number of passes for BlurDefault: 0 copies without blurring, 1 blurs straight into the
    /// result, and 2 or more ping-pong through textures A and B.
    /// </summary>
    [Range(0, 5)]
    public int BlurIterations = 3;
    /// <summary>
    /// Minimum seconds between blur refreshes; any value not above float.Epsilon, such as the
    /// default -1, blurs on every call.
    /// </summary>
    public float BlurRenderTimeGap = -1f;
    public bool IsBlurEnabled = true;
    [Range(0, 1)]
    public float RenderSizeRatioOriginal = 1f;
    public RenderTextureFormat RenderFormatOriginal;
    /// <summary>
    /// Width cap for the downscaled blur textures; their height follows the screen aspect.
    /// </summary>
    private int RenderSizeDownscale = 512;
    public int RenderAntialiasingOriginal = 1;
    private const int _renderAntialisingDownscale = 1;
    [SerializeField]
    private Material _blurMaterial;
    [SerializeField]
    private Material _blurGaussianMaterial;

    [SerializeField]
    private UIAtlas _blurAtlas;
    /// <summary>
    /// Initialize gives this material the UI screen rectangle and the final real-time blur texture.
    /// </summary>
    private Material BlurAtlasMaterial { get { return _blurAtlas.spriteMaterial; } }
    private RenderTexture _originalRenderTexture;
    private RenderTexture _downscaledRenderTexture;

    private RenderTexture _downscaledGausRenderTexture;
    private RenderTexture _blurRenderTextureA;
    private RenderTexture _blurRenderTextureB;
    private RenderTexture _blurFinalRenderTexture;
    private bool _requiresRendering = true;
    private Vector2 _screenSize;
    private bool _isActive;

    /// <summary>
    /// Bit masks built from layer indices: the base mask covers every layer except 8, 12, 19 and
    /// 20, and the map mask only 0, 16 and 17.
    /// </summary>
    public LayerMask CullingMaskBaseCamera = ~((1 << 8) | (1 << 12) | (1 << 19) | (1 << 20));
    public LayerMask CullingMaskMapCamera = (1 << 0) | (1 << 16) | (1 << 17);

    private bool _makeBlurUiSnapshot;
    private RenderTexture _snapshotBlurredRenderTexture;
    private RenderTexture _snapshotRenderTexture;
    
    /// <summary>
    /// Widgets that currently rely on the snapshot, each listed at most once; ResetCamera is called
    /// only once this list is empty.
    /// </summary>
    private List<IBlurSnapshotUtilizer> _holdBlurSnapshotLocks = new List<IBlurSnapshotUtilizer>();
    
    /// <summary>
    /// The UI view's full width and height in xy and the world position of its top-left corner in
    /// zw, computed in Initialize from the UI camera.
    /// </summary>
    public static Vector4 ScreenSizeAndTopLeftCornerPosition { get; private set; }

    public event Action OnMaterialsRefresh;
    private bool IsBlurSnapshotLocked
    {
	    get {return _holdBlurSnapshotLocks.Count > 0;}
    }

    public Texture SnapshotBlurredTexture { get { return _snapshotBlurredRenderTexture; }}
    public Texture SnapshotTexture { get { return _snapshotRenderTexture; }}

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Stored as (longer side, shorter side), so every size derived later assumes landscape
        // whatever the current orientation.
        _screenSize = new Vector2(Mathf.Max(Screen.width, Screen.height), Mathf.Min(Screen.width, Screen.height));
        Instance = this;
    }

    private void OnEnable()
    {
        Initialize();
    }

    public void MakeBlurSnapshot(IBlurSnapshotUtilizer widget)
    {
	    // Checked so that a widget calling twice still needs only one release.
	    if(!_holdBlurSnapshotLocks.Contains(widget))
    	_holdBlurSnapshotLocks.Add(widget);
	    
	    // Consumed by the next OnPreRender, which captures the snapshot once and then clears the
	    // flag.
	    _makeBlurUiSnapshot = true;
    }

    public void ReleaseBlurSnapshot(IBlurSnapshotUtilizer widget)
    {
	    _holdBlurSnapshotLocks.Remove(widget);

	    if (IsBlurSnapshotLocked)
		    return;
	    
	    GameMode gameMode = GameSceneManager.CurrentGameMode;
	    if (gameMode == null)
		    return;
	    
	    // Runs only after the last holder releases and a game mode exists; while taking the
	    // snapshot OnPreRender had emptied the main camera's culling mask and clear flags.
	    gameMode.ResetCamera();
    }

    public void SetRenderingActive(bool isActive)
    {
    }

    public void ActivateSecondary(Camera secondaryCamera)
    {
        SecondaryCameras.Add(secondaryCamera);
        // Before Initialize has run there is no texture yet; Initialize later assigns one to every
        // camera in the list.
        if (_originalRenderTexture != null)
        {
            secondaryCamera.targetTexture = _originalRenderTexture;
        }
    }

    public void DeactivateSecondary(Camera secondaryCamera)
    {
        secondaryCamera.targetTexture = null;
        SecondaryCameras.Remove(secondaryCamera);
    }

    public void Activate(Camera newCamera)
    {
        // Deactivate destroys the textures and clears MainCamera first, so the new camera always
        // gets freshly built textures.
        Deactivate();
        MainCamera = newCamera;
        Initialize();
    }

    public void Deactivate(Camera oldCamera)
    {
        if (MainCamera == null || MainCamera != oldCamera)
        {
            return;
        }

        Deinitialize();
    }

    public void Deactivate()
    {
        Deinitialize();
    }

    public void ChangeQuality()
    {
        // The argument is read before Deactivate nulls MainCamera, so the same camera is kept
        // while every texture is rebuilt with the current settings.
        Activate(MainCamera);
    }

    public void AddBlurReceiver(CameraRenderBlurReceiver blurReceiver)
    {
        BlurReceivers.Add(blurReceiver);
    }

    public void RemoveBlurReceiver(CameraRenderBlurReceiver blurReceiver)
    {
        BlurReceivers.Remove(blurReceiver);
    }

    private void Initialize()
    {
        if (MainCamera == null)
        {
            return;
        }

        _isActive = true;

        // Example: a 1920x1080 screen with ratio 1 gives a 1920x1080 scene texture and aspect
        // 0.5625. The blur textures are 512x288 because 512 is under 1920, and the Gaussian source
        // is 480x270, a quarter per side via the shift by two.
        Vector2 finalResolution = _screenSize*RenderSizeRatioOriginal;
        float aspectRatio = _screenSize.y / _screenSize.x;
        int w = Mathf.RoundToInt(finalResolution.x);
        int h = Mathf.RoundToInt(finalResolution.y);
        _originalRenderTexture = GetRenderTexture(w, h, 24, RenderAntialiasingOriginal, RenderFormatOriginal);
        int downscaleWidth = RenderSizeDownscale < finalResolution.x ? RenderSizeDownscale : (int)finalResolution.x;
        int downscaleHeight = (int)(downscaleWidth * aspectRatio);
        
        var gausResX = (int)finalResolution.x >> 2;
        var gausResY = (int)finalResolution.y >> 2;
        _downscaledGausRenderTexture = GetRenderTexture(gausResX, gausResY, 0, _renderAntialisingDownscale);

        _downscaledRenderTexture = GetRenderTexture(downscaleWidth, downscaleHeight, 0, _renderAntialisingDownscale);
        _blurRenderTextureA = GetRenderTexture(downscaleWidth, downscaleHeight, 0, _renderAntialisingDownscale);
        _blurRenderTextureB = GetRenderTexture(downscaleWidth, downscaleHeight, 0, _renderAntialisingDownscale);
        _blurFinalRenderTexture = GetRenderTexture(downscaleWidth, downscaleHeight, 0, _renderAntialisingDownscale);
		_snapshotRenderTexture = GetRenderTexture(w, h, 0, _renderAntialisingDownscale);
        _snapshotBlurredRenderTexture = GetRenderTexture(downscaleWidth, downscaleHeight, 0, _renderAntialisingDownscale);
        // Receivers are dropped on every setup and must call AddBlurReceiver again.
        BlurReceivers.Clear();

        Camera uiCamera = UICamera.mainCamera;
        Transform uiTransform = uiCamera.transform;
        // Orthographic size is half the view height, and dividing by the aspect gives half the
        // width. Example: size 1 and aspect 0.5625 give half-extents 1.78 by 1, so the vector is
        // (3.56, 2, x-1.78, y+1).
        Vector2 uiSize = new Vector2(uiCamera.orthographicSize / aspectRatio, uiCamera.orthographicSize);
        ScreenSizeAndTopLeftCornerPosition = new Vector4(uiSize.x *2f, uiSize.y * 2f, 
            uiTransform.position.x - uiSize.x, uiTransform.position.y + uiSize.y
        );
        BlurAtlasMaterial.SetVector("_ScreenSizeAndTopLeftCornerPosition", ScreenSizeAndTopLeftCornerPosition);
        BlurAtlasMaterial.SetTexture("_CutoutTex", _blurFinalRenderTexture);

        // From here on these cameras draw off-screen, and nothing reaches the display until
        // OnPreRender blits the texture out.
        MainCamera.targetTexture = _originalRenderTexture;
        foreach (Camera secondaryCamera in SecondaryCameras)
        {
            secondaryCamera.targetTexture = _originalRenderTexture;
        }

        // Subscribers are notified only after the atlas material holds the new vector and texture.
        Extensions.NullCheckInvoke(OnMaterialsRefresh);
    }

    private void Deinitialize()
    {
        if (MainCamera == null)
        {
            return;
        }

        _isActive = false;
        MainCamera.targetTexture = null;

	    _originalRenderTexture.DiscardContents();
	    _downscaledRenderTexture.DiscardContents();
	    _downscaledGausRenderTexture.DiscardContents();
	    _blurRenderTextureA.DiscardContents();
	    _blurRenderTextureB.DiscardContents();
	    _blurFinalRenderTexture.DiscardContents();
	    _snapshotRenderTexture.DiscardContents();
	    _snapshotBlurredRenderTexture.DiscardContents();

	    Destroy(_originalRenderTexture);
	    Destroy(_downscaledRenderTexture);
	    Destroy(_downscaledGausRenderTexture);
	    Destroy(_blurRenderTextureA);
	    Destroy(_blurRenderTextureB);
	    Destroy(_blurFinalRenderTexture);
	    Destroy(_snapshotRenderTexture);
	    Destroy(_snapshotBlurredRenderTexture);

	    // Nulling the fields lets ActivateSecondary see that there is no texture to assign.
	    _originalRenderTexture = null;
	    _downscaledRenderTexture = null;
    	_downscaledGausRenderTexture = null;
	    _blurRenderTextureA = null;
	    _blurRenderTextureB = null;
	    _blurFinalRenderTexture = null;
		_snapshotRenderTexture = null;
		_snapshotBlurredRenderTexture = null;
	    // Clearing MainCamera makes a later Deinitialize from OnDisable or Deactivate return early
	    // instead of destroying the textures again.
	    MainCamera = null;
    }

    /// <summary>
    /// Unity calls this before the camera on this object renders; it does nothing until Initialize
    /// has run with a main camera.
    /// </summary>
    private void OnPreRender()
    {
        if (_isActive == false)
        {
            return;
        }

        if (_requiresRendering || _makeBlurUiSnapshot)
        {
            // Render the real-time blur effect and draw it to UI. //
            _downscaledRenderTexture.DiscardContents();
            _blurRenderTextureA.DiscardContents();
            _blurRenderTextureB.DiscardContents();
            _blurFinalRenderTexture.DiscardContents();
            _downscaledGausRenderTexture.DiscardContents();

            // A null target is the screen, so this shows the off-screen scene.
            Graphics.Blit(_originalRenderTexture, (RenderTexture)null);
            UpdateRealtimeBlur();
			if (_makeBlurUiSnapshot)
			{
				_snapshotRenderTexture.DiscardContents();
				_snapshotBlurredRenderTexture.DiscardContents();
				// Render the UI Camera on top of the scene to get the snapshot. //
				Graphics.Blit(_originalRenderTexture, _snapshotRenderTexture);

				Camera uiMainCamera = UICamera.mainCamera;
				// Pointing the UI camera at the snapshot draws the UI over the copied scene. The
				// target is reset straight afterwards so the UI camera returns to the screen.
				uiMainCamera.targetTexture = _snapshotRenderTexture;
				uiMainCamera.Render();
				uiMainCamera.targetTexture = null;

				// Downsamples into the quarter-size texture; BlurGaussian overwrites this texture
				// while it works.
				Graphics.Blit(_snapshotRenderTexture, _downscaledGausRenderTexture);

				// Blur that very bg. //
				BlurRenderTimeGap = -1f;
				// These settings stay in effect after the snapshot, so later BlurDefault calls
				// also use one pass and no throttling.
				BlurIterations = 1;
				IsBlurGaussian = true;
				BlurGaussian(ref _snapshotBlurredRenderTexture, _downscaledGausRenderTexture);

				if (MainCamera != null)
				{
					// With nothing cleared and no layers drawn, the main camera stops drawing the
					// scene. ReleaseBlurSnapshot hands the camera back through the game mode.
					MainCamera.clearFlags = CameraClearFlags.Nothing;
					MainCamera.cullingMask = 0;
				}
				_makeBlurUiSnapshot = false;
			}   
		}
    }

    private void UpdateRealtimeBlur()
    {
        // With no registered receivers, neither the downsample nor the blur runs.
        if (BlurReceivers.Count <= 0)
        {
            return;
        }

        if (IsBlurEnabled)
        {
            Graphics.Blit(_originalRenderTexture, _downscaledRenderTexture);
        }

        // Called even with blur disabled; in that case BlurDefault returns at once.
        BlurDefault(ref _blurFinalRenderTexture, _downscaledRenderTexture);
    }

    private void BlurDefault(ref RenderTexture result, RenderTexture downscaledSample)
    {
	    if (!IsBlurEnabled)
		    return;
	    
	    // Example: a gap of 0.1 at 60 fps adds about 0.0167 per call, so the blur runs on every
	    // sixth call and the counter restarts at zero.
	    if (BlurRenderTimeGap > float.Epsilon)
	    {
		    _blurRenderTimeSinceLastRefresh += Time.deltaTime;
		    if (_blurRenderTimeSinceLastRefresh < BlurRenderTimeGap)
		    {
			    return;
		    }

		    _blurRenderTimeSinceLastRefresh = 0.0f;
	    }
	    
        if (BlurIterations == 1)
        {
            Graphics.Blit(downscaledSample, result, _blurMaterial);
        }
        else if (BlurIterations >= 2)
        {
            Graphics.Blit(downscaledSample, _blurRenderTextureA, _blurMaterial);
            RenderTexture lastPixels = _blurRenderTextureA;
            // Example with 4 iterations: sample to A; then the loop runs twice, A to B and then B
            // to A; finally A goes to the result, four passes in total.
            for (int i = 0, iterations = BlurIterations - 2; i < iterations; i++)
            {
                // The texture just written becomes the next source, so the two textures alternate
                // roles on each step.
                lastPixels = i % 2 == 0 ? _blurRenderTextureB : _blurRenderTextureA;
                RenderTexture currPixels = i % 2 == 0 ? _blurRenderTextureA : _blurRenderTextureB;
                Graphics.Blit(currPixels, lastPixels, _blurMaterial);
            }
            Graphics.Blit(lastPixels, result, _blurMaterial);
        }
        else
        {
            Graphics.Blit(downscaledSample, result);
        }
    }

    private void BlurGaussian(ref RenderTexture result, RenderTexture downscaledSample)
    {
	    if (!IsBlurEnabled)
		    return;
	    
	    if (BlurRenderTimeGap > float.Epsilon)
	    {
		    _blurRenderTimeSinceLastRefresh += Time.deltaTime;
		    if (_blurRenderTimeSinceLastRefresh < BlurRenderTimeGap)
		    {
			    return;
		    }

		    _blurRenderTimeSinceLastRefresh = 0.0f;
	    }
	    
	    // The temporary texture matches the source in size and format.
	    int tempWidth = downscaledSample.width;
	    int tempHeight = downscaledSample.height;
	    const int vertical = 0;
	    const int passCount = 3;
	    const float radius = 0.625f;
	    
	    RenderTexture tempTexture = new RenderTexture(tempWidth, tempHeight, 0, downscaledSample.format);
	    
	    for (int i = 0; i < passCount; i++)
	    {
		    // The radius grows with each pass: 0.625, 1.25, 1.875.
		    float iterationOffset = (i * radius + radius);
		    _blurGaussianMaterial.SetFloat(Shader.PropertyToID("_Radius"), iterationOffset);

		    // Shader pass index 1 goes into the temporary texture and index 2 comes back out. The
		    // source is overwritten between passes, so the caller's texture ends up holding
		    // intermediate results.
		    Graphics.Blit(downscaledSample, tempTexture, _blurGaussianMaterial, 1 + vertical);
		    downscaledSample.DiscardContents();
		    // Only the last pass writes to the result instead of back into the source.
		    if (i == passCount -1)
		    {
			    Graphics.Blit(tempTexture, result, _blurGaussianMaterial, 2 + vertical);
		    }
		    else
		    {
			    Graphics.Blit(tempTexture, downscaledSample, _blurGaussianMaterial, 2 + vertical);
		    }
	    }
	    
	    // The temporary texture lives for one call only.
	    tempTexture.Release();
	    Destroy(tempTexture);
    }

    private RenderTexture GetRenderTexture(int width, int height, int depth, int antialiasing = 1,
        RenderTextureFormat format = RenderTextureFormat.ARGB32)
    {
        // Depth is 24 bits for the scene texture and 0 for the blur and snapshot textures; mipmaps
        // are off.
        RenderTexture result = new RenderTexture(width, height, depth, format)
            {
                wrapMode = TextureWrapMode.Clamp,
                useMipMap = false,
                isPowerOfTwo = false,
                filterMode = FilterMode.Trilinear,
                antiAliasing = antialiasing,
                autoGenerateMips = false,
            };
        return result;
    }

    private void OnDisable()
    {
        Deinitialize();
    }
}
