/*
 * Renders the content object's own camera into a RenderTexture and shows it through the UITexture
 * on the same object. Use goes Initialize, then Activate with Content set; a call made while the
 * component is disabled is remembered, and Update finishes it once the component is enabled. Each
 * render turns the content's renderers, lights and camera on, calls Render, and turns them off
 * again. Dynamic targets render again on each Update, limited by TargetFrameRate, while others
 * render once when the target is created. Deactivate, which OnDisable also calls, releases the
 * target and destroys Content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Game.Common.Visual;
using QUATELOR.Common.Helpers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace QUATELOR.Common {
	[RequireComponent(typeof(UITexture))]
	public class NRenderTexture : MonoBehaviour {
		private UITexture _uiTexture;
		/// <summary>
		/// Published at the end of each Activate that gets past its early returns.
		/// </summary>
		[NonSerialized] public EventTrigger OnReady = new EventTrigger();

		/// <summary>
		/// When set, Update does no rendering, and UpdateRenderTexture must be called from outside.
		/// </summary>
		public bool ManualUpdate;
		/// <summary>
		/// Passed as includeInactive when both renderers and lights are collected from Content.
		/// </summary>
		public bool GetInactiveRenderers;
		public bool Dynamic = true;
		public bool UpdateOnResize = true;
		/// <summary>
		/// Renders per second for dynamic targets; zero or less renders on every update. Example:
		/// 20 leaves at least 0.05 s between renders.
		/// </summary>
		public int TargetFrameRate = -1;
		/// <summary>
		/// One-shot flag: the next UpdateRenderTexture writes the target to a PNG and clears the
		/// flag.
		/// </summary>
		public bool SaveToPng;
		public RenderTextureFormat Format;
		public int Depth = 24;
		public GameObject Content;
		/// <summary>
		/// Multiplies the target's pixel size; 0.5 gives half the width and height.
		/// </summary>
		[SerializeField] private float _resolutionScale = 1f;

		private RenderTexture _rt;
		private float _lastTextureUpdate;
		private readonly List<Renderer> _meshRenderers = new List<Renderer>();
		private readonly List<Light> _targetLights = new List<Light>();
		private SceneAmbientChange _sceneAmbientChange;
		private Camera _renderCamera;
		/// <summary>
		/// These start at int.MinValue so that the first computed size always counts as a change.
		/// </summary>
		private int _prevRtWidth = int.MinValue;
		private int _prevRtHeight = int.MinValue;

		private bool _isInitialized;
		/// <summary>
		/// Set when Initialize is called while the component is disabled; Update calls Initialize
		/// again.
		/// </summary>
		private bool _isInitializedPostponed;

		private bool _isActive;
		/// <summary>
		/// Set when Activate is called before it can run; Update calls Activate again.
		/// </summary>
		private bool _isActivePostponed;

		private UITexture UiTexture => _uiTexture ?? (_uiTexture = GetComponent<UITexture>());

		[ContextMenu("Initialize")]
		public void Initialize() {
			if (_isInitialized) {
				return;
			}

			if (!enabled) {
				_isInitializedPostponed = true;
				return;
			}

			AssumeWorldScale();
			_isInitialized = true;
			_isInitializedPostponed = false;

		}

		[ContextMenu("Activate")]
		public virtual void Activate() {
			// A repeated activation keeps its content: Deactivate would destroy it.
			if (_isActive) {
				var content = Content;
				Content = null;
				Deactivate();
				Content = content;
			}

			// Without a finished or pending Initialize, the call is dropped.
			if (!_isInitialized && !_isInitializedPostponed) {
				return;
			}

			// Activation waits while Initialize is pending or the component is disabled.
			if (_isInitializedPostponed || !enabled) {
				_isActivePostponed = true;
				return;
			}

			_isActivePostponed = false;

			if (Content == null) {
				Debug.LogError("Exception! No content provided!");
				throw new Exception("Exception! No content provided!");
			}

			// The camera may be inactive, since includeInactive is true; UpdateTexture needs this
			// camera to be non-null.
			_renderCamera = Content.GetComponentInChildren<Camera>(true);
			CollectRenderers();
			CollectLights();

			// Only direct children are searched, the first child with a SceneAmbientChange wins,
			// and this object's own component is the fallback.
			_sceneAmbientChange = null;
			foreach (Transform child in Content.transform) {
				_sceneAmbientChange = child.GetComponent<SceneAmbientChange>();

				if (_sceneAmbientChange != null)
				{
					break;
				}
			}

			if (_sceneAmbientChange == null) {
				_sceneAmbientChange = GetComponent<SceneAmbientChange>();
			}

			// Builds the target before OnReady is published; whether it also renders follows the
			// same rules as each Update.
			UpdateRenderTexture();

			_isActive = true;

			OnReady.Publish();
		}

		public void Activate(GameObject content) {
			Content = content;
			Activate();
		}

		[ContextMenu("Deactivate")]
		public virtual void Deactivate() {
			// Any pending activation is dropped even when the component is not active.
			_isActivePostponed = false;

			if (!_isActive) {
				return;
			}

			_meshRenderers.Clear();
			_targetLights.Clear();

			ReleaseRenderTarget();

			_sceneAmbientChange = null;

			if (Content != null) {
				Destroy(Content);
			}

			_isActive = false;
		}

		[ContextMenu("Deinitialize")]
		public void Deinitialize() {
			_isInitializedPostponed = false;

			if (!_isInitialized) {
				return;
			}

			if (_isActive) {
				Deactivate();
			}

			_isInitialized = false;
		}

		/// <summary>
		/// Returns the UITexture height in screen pixels, rounded to nearest: NGUI height times
		/// Screen.height over the first UIRoot's activeHeight. Example: height 200, screen 1080 and
		/// activeHeight 720 give 300.
		/// </summary>
		public float GetRenderTexHeight() {
			UITexture tex = GetComponent<UITexture>();
			float unityToNGUIScaleFactor = Screen.height / (float) UIRoot.list[0].activeHeight;
			return (int) (tex.height * unityToNGUIScaleFactor + 0.5f);
		}

		public void UpdateRenderTexture() {
			if (!UiTexture.isActiveAndEnabled) {
				// A hidden UITexture releases a dynamic target; a static one keeps its last image.
				if (Dynamic) {
					ReleaseRenderTarget();
				}

				return;
			}

			UpdateRenderTarget();

			if (Dynamic) {
				// Example: TargetFrameRate 30 renders only after more than about 0.033 s has
				// passed since the last render.
				if (TargetFrameRate <= 0 || Time.time - _lastTextureUpdate > 1f / TargetFrameRate) {
					_rt.DiscardContents();
					UpdateTexture();
				}
			}

			if (SaveToPng) {
				SaveToPng = false;
				WriteDebugImage(_rt);
			}
		}

		/// <summary>
		/// Disabling the component deactivates it, and that also destroys Content.
		/// </summary>
		private void OnDisable() {
			Deactivate();
		}

		private void Update() {
			var isIniting = false;
			// Postponed calls run in the same frame, Initialize first so that Activate finds it
			// done; that frame skips the regular update.
			if (_isInitializedPostponed) {
				Initialize();
				isIniting = true;
			}

			if (_isActivePostponed) {
				Activate();
				isIniting = true;
			}

			if (isIniting) {
				return;
			}

			if (!_isActive) {
				return;
			}

			if (ManualUpdate) {
				return;
			}

			UpdateRenderTexture();
		}

		public void ReleaseRenderTarget() {
			if (_renderCamera != null) {
				_renderCamera.targetTexture = null;
			}

			if (_rt != null) {
				_rt.Release();
				Destroy(_rt);
				_rt = null;
			}

			// Alpha 0 keeps the widget hidden until CreateRenderTarget sets it back to 1.
			UiTexture.alpha = 0f;
			UiTexture.mainTexture = null;
		}

		private void UpdateRenderTarget() {
			// Target size in pixels: the NGUI size scaled to the screen and rounded, then
			// multiplied by _resolutionScale and truncated. Example: width 200, factor 1.5 and
			// scale 0.5 give (300 + 0.5) × 0.5 = 150.
			var unityToNGUIScaleFactor = Screen.height / (float) UIRoot.list[0].activeHeight;
			var rtWidth = (int) ((UiTexture.width * unityToNGUIScaleFactor + 0.5f)*_resolutionScale);
			var rtHeight = (int) ((UiTexture.height * unityToNGUIScaleFactor + 0.5f)*_resolutionScale);

			var sizeChanged = rtWidth != _prevRtWidth || rtHeight != _prevRtHeight;
			// A new target is built when none exists, or when the size changed and UpdateOnResize
			// is set; a static target renders right after it is built.
			var updateRt = _rt == null || sizeChanged && UpdateOnResize;
			if (updateRt) {
				CreateRenderTarget(rtWidth, rtHeight);
				_prevRtWidth = rtWidth;
				_prevRtHeight = rtHeight;

				if (!Dynamic) {
					UpdateTexture();
				}
			}
		}

		private void UpdateTexture() {
			ShowVisuals(true);

			if (_sceneAmbientChange != null) {
				// The scene ambient change is applied only around this one render.
				_sceneAmbientChange.ChangeTo(0.0f);
				_renderCamera.Render();
				_sceneAmbientChange.ChangeBack(0.0f);
			}
			else {
				_renderCamera.Render();
			}

			// Switching the visuals off again means the content is drawn only by this explicit
			// Render call.
			ShowVisuals(false);
			_lastTextureUpdate = Time.time;
		}

		private void ShowVisuals(bool show) {
			_renderCamera.enabled = show;
			ShowRenderers(show);
		}

		private void CollectRenderers() {
			// The lists are appended to here and cleared by Deactivate.
			var renderers = Content.GetComponentsInChildren<Renderer>(GetInactiveRenderers);
			foreach (var rend in renderers) {
				_meshRenderers.Add(rend);
			}
		}

		private void CollectLights() {
			Light[] lights = Content.GetComponentsInChildren<Light>(GetInactiveRenderers);
			foreach (Light l in lights) {
				_targetLights.Add(l);
			}
		}

		private void ShowRenderers(bool show) {
			foreach (Renderer rend in _meshRenderers) {
				rend.enabled = show;
			}

			foreach (Light l in _targetLights) {
				l.enabled = show;
			}
		}

		private void CreateRenderTarget(int rtWidth, int rtHeight) {
			if (_rt != null) {
				_rt.Release();
				Destroy(_rt);
			}

			// The requested Format goes through QUATELORHelper.GetSupportedFormat first.
			var format = Helpers.QUATELORHelper.GetSupportedFormat(Format);

			// Anti-aliasing follows the quality settings but is clamped to 1 or 2 samples: 0
			// becomes 1, 8 becomes 2.
			_rt = new RenderTexture(rtWidth, rtHeight, Depth, format) {
				antiAliasing = Mathf.Clamp(QualitySettings.antiAliasing, 1, 2)
			};

			_rt.Create();

			_renderCamera.targetTexture = _rt;

			UiTexture.mainTexture = _rt;
			UiTexture.alpha = 1f;
		}

		private void AssumeWorldScale() {
		}

		/// <summary>
		/// Copies the target into a Texture2D by making it the active RenderTexture, encodes it as
		/// PNG, and writes it to a Saved folder under a name built from the current time. In the
		/// editor the folder is under the data path's parent, in a player under its grandparent.
		/// </summary>
		private void WriteDebugImage(RenderTexture rt) {
			Texture2D debugImage = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false);

			RenderTexture.active = rt;
			debugImage.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
			debugImage.Apply();
			var screenshotName = "frame_" + Time.time + ".png";

			string dirPath = null;
			if (Application.isEditor) {
				dirPath = Directory.GetParent(Application.dataPath).ToString();
			} else {
				DirectoryInfo dInfo = Directory.GetParent(Application.dataPath).Parent;
				if (dInfo != null) {
					dirPath = dInfo.ToString();
				}
			}

			var bytes = debugImage.EncodeToPNG();
			var file = File.Open(dirPath + "/Saved/" + screenshotName, FileMode.Create);
			var binary = new BinaryWriter(file);
			binary.Write(bytes);

			Debug.LogWarning(">>>>>>>>>>>>>>>>>>" + dirPath);

			file.Close();
		}

		private void OnDestroy() {
			ReleaseRenderTarget();
		}
	}
}
